using System.Collections.Generic;

namespace FENRATRA
{
	/// <summary>
	/// The message queue: messages are added, then shown one at a time from Begin.
	/// </summary>
	public class MessageS_FENRATRA
	{
		public static Queue<MessageData_FENRATRA> Queue = new Queue<MessageData_FENRATRA>();
		/// <summary>The message on show; null when none is.</summary>
		public static MessageData_FENRATRA Current;
		/// <summary>Whether the messages are shown in game or in the main menu.</summary>
		public static bool InGame;

		public static void Add(MessageData_FENRATRA p_msg)
		{
			Queue.Enqueue(p_msg);
		}

		public static void Begin(bool p_inGame)
		{
			InGame = p_inGame;
			Next();
		}

		/// <summary>Closes the message on show and shows the next one.</summary>
		public static void Next()
		{
			Current = Queue.Count > 0 ? Queue.Dequeue() : null;
			if (null != Current)
			{
				Debug_BCS.Log("Message " + Current.Descrip + " " + string.Join(",", Current.Args));
			}
		}
	}
}
