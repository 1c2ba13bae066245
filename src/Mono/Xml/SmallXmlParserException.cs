/*
 * Exception for XML parse errors that keeps the error position as Line and Column.
 */
namespace Mono.Xml
{
	internal class SmallXmlParserException : System.SystemException
	{
		/// <summary>
		/// The position is appended to the message, so "Bad tag", 3, 5 becomes "Bad tag. At (3,5)".
		/// </summary>
		public SmallXmlParserException(string msg, int line, int column)
            : base(string.Format("{0}. At ({1},{2})", msg, line, column))
		{
			this.line = line;
            this.column = column;
		}

        int line;
        int column;

        public int Line
        {
            get { return line; }
        }

        public int Column
        {
            get { return column; }
        }
	}
}
