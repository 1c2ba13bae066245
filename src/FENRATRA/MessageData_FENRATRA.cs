namespace FENRATRA
{
	/// <summary>
	/// One message for the message queue: what it says and its values, e.g. (Obtain_Unlock,
	/// {Gold, 120000}).
	/// </summary>
	public class MessageData_FENRATRA
	{
		public MessageDescrip_BCS Descrip;
		public object[] Args;

		public MessageData_FENRATRA(MessageDescrip_BCS p_descrip, object[] p_args)
		{
			Descrip = p_descrip;
			Args = p_args;
		}
	}
}
