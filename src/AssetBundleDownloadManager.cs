/*
 * Declares loading callbacks: a loader result with a QUALARA_Resource list, a finished WWW
 * request, and an error message with its URL.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 全てコールバックベースの動作です！！
/// </summary>
public delegate void SL_Delegate_Loader( System.Object data, System.Object from, List<QUALARA_Resource> p_res );
public delegate void SL_Delegate_Ready( WWW p_ab, QUALARA_Resource p_res );
public delegate void SL_Delegate_Error( string p_error, string p_url, QUALARA_Resource p_res );
