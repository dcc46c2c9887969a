using System;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// Thrown when the expression of a calculation cannot be parsed
    /// </summary>
    public class CalculationParserException : Exception
    {
        /// <summary>
        /// The position in the expression where the error was found
        /// </summary>
        public int Position { get; }

        /// <summary>
        /// Initializes a new instance of the CalculationParserException class
        /// </summary>
        /// <param name="message">The message</param>
        /// <param name="position">The position in the expression</param>
        public CalculationParserException(string message, int position) : base(message)
        {
            this.Position = position;
        }
    }
}
