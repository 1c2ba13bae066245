/// <summary>
/// One resource handled by the asset bundle download callbacks (SL_Delegate_*).
/// </summary>
public class QUALARA_Resource
{
}
