public class SpeedUnit
{    
    /// <summary>
    /// 数量级，秒
    /// </summary>
    public const float SPH = 3600.0f;
    /// <summary>
    /// 公里数量级
    /// </summary>
    public const float KM  = 1000.0f;
    /// <summary>
    /// Factor for converting m/s to km/h, which is SPH / KM: 10 m/s gives 36 km/h.
    /// </summary>
    public const float SM  = 3.6f;
}
