/*
 * Parses a calculation expression into a tree of closures, which can then be evaluated many times
 * with different symbol values. Parse runs a recursive-descent Parser over the text with one
 * shared cursor. Each grammar level calls the next tighter one: comparison, sum, product, unary,
 * power, primary. Each level returns a Node delegate that captures its operand nodes. While
 * parsing, the Parser records the names of the inputs it meets, and these become Symbols.
 * Constants and function names are resolved once at parse time. Symbol values are only looked up
 * in the dictionary when the expression is evaluated.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// A parsed calculation expression. Knows the symbols (input names) it reads and evaluates to a number.
    /// Supports + - * / ^ (power), unary +/-, comparisons (&lt; &gt; &lt;= &gt;= == != giving 1 or 0), parentheses,
    /// the constants pi and e, and the functions
    /// sin, cos, tan, asin, acos, atan, atan2, sinh, cosh, tanh, sqrt, abs, exp, log (one or two arguments), ln, log10,
    /// pow, min, max, floor, ceiling, round, sign and if (condition, then, else)
    /// </summary>
    public class CalculationExpression
    {
        /// <summary>
        /// The root of the closure tree built by the parser. Nothing in the tree is changed after
        /// parsing, so Evaluate can be called repeatedly with different values.
        /// </summary>
        private Func<IReadOnlyDictionary<string, double>, double> evaluator;

        /// <summary>
        /// The names of the symbols (inputs) the expression reads, in the order of their first occurrence
        /// </summary>
        public IReadOnlyList<string> Symbols { get; }

        /// <summary>
        /// Private, so instances come only from Parse, and Symbols always belongs to the same parse
        /// as the evaluator.
        /// </summary>
        private CalculationExpression(Func<IReadOnlyDictionary<string, double>, double> evaluator, IReadOnlyList<string> symbols)
        {
            this.evaluator = evaluator;
            this.Symbols = symbols;
        }

        /// <summary>
        /// Evaluates the expression
        /// </summary>
        /// <param name="values">The values of the symbols</param>
        /// <returns>The result</returns>
        /// <exception cref="KeyNotFoundException">When a symbol has no value</exception>
        public double Evaluate(IReadOnlyDictionary<string, double> values)
        {
            // Each call walks the whole closure tree again; no result is cached.
            return evaluator(values);
        }

        /// <summary>
        /// Parses an expression
        /// </summary>
        /// <param name="expression">The expression text</param>
        /// <returns>The parsed expression</returns>
        /// <exception cref="CalculationParserException">When the expression is not valid</exception>
        public static CalculationExpression Parse(string expression)
        {
            if (expression == null)
                throw new ArgumentNullException(nameof(expression));

            // A new Parser is created for each call, so the cursor and the symbol list never carry
            // over between expressions.
            var parser = new Parser(expression);
            var result = parser.ParseAll();
            // Symbols is read after ParseAll because the list is filled while parsing.
            return new CalculationExpression(result, parser.Symbols);
        }

        /// <summary>
        /// Returns true when the expression can be parsed
        /// </summary>
        /// <param name="expression">The expression text</param>
        /// <returns>True when the expression is valid</returns>
        public static bool IsValid(string expression)
        {
            // Only parser errors turn into false; a null expression still throws
            // ArgumentNullException from Parse.
            try
            {
                Parse(expression);
                return true;
            }
            catch (CalculationParserException)
            {
                return false;
            }
        }

        #region Parser

        private delegate double Node(IReadOnlyDictionary<string, double> values);

        private class Parser
        {
            private readonly string text;
            /// <summary>
            /// The cursor shared by all parse methods. It only moves forward, except when
            /// ParseNumber backs out of an exponent that has no digits.
            /// </summary>
            private int position;
            private readonly List<string> symbols = new List<string>();

            public List<string> Symbols => symbols;

            /// <summary>
            /// Names are matched case-insensitively and before symbols, so "PI" or "E" can never be
            /// used as input names.
            /// </summary>
            private static readonly Dictionary<string, double> constants = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase)
            {
                { "pi", Math.PI },
                { "e", Math.E },
            };

            /// <summary>
            /// The minimum and maximum argument counts are checked at parse time; int.MaxValue
            /// means min and max take any number of arguments from one up.
            /// </summary>
            private static readonly Dictionary<string, (int minArgs, int maxArgs, Func<double[], double> function)> functions =
                new Dictionary<string, (int, int, Func<double[], double>)>(StringComparer.OrdinalIgnoreCase)
            {
                { "sin", (1, 1, a => Math.Sin(a[0])) },
                { "cos", (1, 1, a => Math.Cos(a[0])) },
                { "tan", (1, 1, a => Math.Tan(a[0])) },
                { "asin", (1, 1, a => Math.Asin(a[0])) },
                { "acos", (1, 1, a => Math.Acos(a[0])) },
                { "atan", (1, 1, a => Math.Atan(a[0])) },
                { "atan2", (2, 2, a => Math.Atan2(a[0], a[1])) },
                { "sinh", (1, 1, a => Math.Sinh(a[0])) },
                { "cosh", (1, 1, a => Math.Cosh(a[0])) },
                { "tanh", (1, 1, a => Math.Tanh(a[0])) },
                { "sqrt", (1, 1, a => Math.Sqrt(a[0])) },
                { "abs", (1, 1, a => Math.Abs(a[0])) },
                { "exp", (1, 1, a => Math.Exp(a[0])) },
                { "log", (1, 2, a => a.Length == 1 ? Math.Log(a[0]) : Math.Log(a[0], a[1])) },
                { "ln", (1, 1, a => Math.Log(a[0])) },
                { "log10", (1, 1, a => Math.Log10(a[0])) },
                { "pow", (2, 2, a => Math.Pow(a[0], a[1])) },
                { "min", (1, int.MaxValue, a => a.Min()) },
                { "max", (1, int.MaxValue, a => a.Max()) },
                { "floor", (1, 1, a => Math.Floor(a[0])) },
                { "ceiling", (1, 1, a => Math.Ceiling(a[0])) },
                { "round", (1, 2, a => a.Length == 1 ? Math.Round(a[0]) : Math.Round(a[0], (int)a[1])) },
                { "sign", (1, 1, a => Math.Sign(a[0])) },
                { "if", (3, 3, a => a[0] != 0.0 ? a[1] : a[2]) },
            };

            public Parser(string text)
            {
                this.text = text;
            }

            public Func<IReadOnlyDictionary<string, double>, double> ParseAll()
            {
                SkipWhitespace();
                // An empty or whitespace-only text is rejected here, before any grammar rule runs.
                if (position >= text.Length)
                    throw new CalculationParserException("The expression is empty", position);

                var node = ParseComparison();
                SkipWhitespace();
                // Catches leftover text that no rule consumed. For example, "a b" parses "a" and
                // then stops at "b", because there is no implicit multiplication.
                if (position < text.Length)
                    throw new CalculationParserException(string.Format("Unexpected character '{0}'", text[position]), position);
                // Wraps the Node delegate into the public Func type with the same signature.
                return new Func<IReadOnlyDictionary<string, double>, double>(node);
            }

            // comparison := sum (('<' | '>' | '<=' | '>=' | '==' | '!=') sum)?
            private Node ParseComparison()
            {
                var left = ParseSum();
                SkipWhitespace();
                // The two-character operators are tried first, so "<=" is not read as "<" followed
                // by a stray "=".
                foreach (var op in new[] { "<=", ">=", "==", "!=", "<", ">" })
                {
                    if (string.CompareOrdinal(text, position, op, 0, op.Length) == 0)
                    {
                        position += op.Length;
                        // Both sides are sums, not comparisons, so a level holds at most one
                        // comparison. "a<b<c" fails in ParseAll unless parentheses are used.
                        var right = ParseSum();
                        switch (op)
                        {
                            case "<=": return v => left(v) <= right(v) ? 1.0 : 0.0;
                            case ">=": return v => left(v) >= right(v) ? 1.0 : 0.0;
                            // This is exact double equality with no tolerance.
                            case "==": return v => left(v) == right(v) ? 1.0 : 0.0;
                            case "!=": return v => left(v) != right(v) ? 1.0 : 0.0;
                            case "<": return v => left(v) < right(v) ? 1.0 : 0.0;
                            default: return v => left(v) > right(v) ? 1.0 : 0.0;
                        }
                    }
                }
                return left;
            }

            // sum := product (('+' | '-') product)*
            private Node ParseSum()
            {
                var left = ParseProduct();
                // The loop builds left-associative nodes: "8-3-2" becomes (8-3)-2 = 3.
                while (true)
                {
                    SkipWhitespace();
                    if (Accept('+'))
                    {
                        // left is copied into l because the lambda captures the variable, and left
                        // is reassigned on the next line. Without the copy, the new node would
                        // call itself forever.
                        var l = left; var r = ParseProduct();
                        left = v => l(v) + r(v);
                    }
                    else if (Accept('-'))
                    {
                        var l = left; var r = ParseProduct();
                        left = v => l(v) - r(v);
                    }
                    else
                        return left;
                }
            }

            // product := unary (('*' | '/') unary)*
            private Node ParseProduct()
            {
                var left = ParseUnary();
                while (true)
                {
                    SkipWhitespace();
                    if (Accept('*'))
                    {
                        var l = left; var r = ParseUnary();
                        left = v => l(v) * r(v);
                    }
                    else if (Accept('/'))
                    {
                        var l = left; var r = ParseUnary();
                        // This is plain double division, so dividing by zero gives infinity or NaN
                        // instead of throwing.
                        left = v => l(v) / r(v);
                    }
                    else
                        return left;
                }
            }

            // unary := ('+' | '-') unary | power
            private Node ParseUnary()
            {
                SkipWhitespace();
                // Unary minus binds more loosely than "^": "-2^2" is -(2^2) = -4.
                if (Accept('-'))
                {
                    var operand = ParseUnary();
                    return v => -operand(v);
                }
                if (Accept('+'))
                    return ParseUnary();
                return ParsePower();
            }

            // power := primary ('^' unary)?   (right associative)
            private Node ParsePower()
            {
                var baseNode = ParsePrimary();
                SkipWhitespace();
                if (Accept('^'))
                {
                    // The exponent is parsed through ParseUnary, which makes "^" right-associative
                    // and allows a sign. For example, "2^3^2" = 2^9 = 512 and "2^-1" = 0.5.
                    var exponent = ParseUnary();
                    return v => Math.Pow(baseNode(v), exponent(v));
                }
                return baseNode;
            }

            // primary := number | identifier | identifier '(' arguments ')' | '(' comparison ')'
            private Node ParsePrimary()
            {
                SkipWhitespace();
                if (position >= text.Length)
                    throw new CalculationParserException("Unexpected end of the expression", position);

                char c = text[position];
                if (Accept('('))
                {
                    // Parentheses restart at the comparison level, so "(a<b)*2" is allowed.
                    var inner = ParseComparison();
                    SkipWhitespace();
                    if (!Accept(')'))
                        throw new CalculationParserException("Missing ')'", position);
                    return inner;
                }
                // A number may start with a dot, as in ".5".
                if (char.IsDigit(c) || c == '.')
                    return ParseNumber();
                if (char.IsLetter(c) || c == '_')
                    return ParseIdentifier();

                throw new CalculationParserException(string.Format("Unexpected character '{0}'", c), position);
            }

            private Node ParseNumber()
            {
                int start = position;
                // Digits and dots are taken greedily, so "1.2.3" is read as one token and then
                // fails TryParse, reporting the position where the token starts.
                while (position < text.Length && (char.IsDigit(text[position]) || text[position] == '.'))
                    position++;
                if (position < text.Length && (text[position] == 'e' || text[position] == 'E'))
                {
                    // The start of the exponent is kept so the cursor can return here when no
                    // digit follows. "2e" then ends the number at 2, and ParseAll reports the "e"
                    // left over.
                    int expStart = position;
                    position++;
                    if (position < text.Length && (text[position] == '+' || text[position] == '-'))
                        position++;
                    if (position < text.Length && char.IsDigit(text[position]))
                    {
                        while (position < text.Length && char.IsDigit(text[position]))
                            position++;
                    }
                    else
                        position = expStart;
                }

                var numberText = text.Substring(start, position - start);
                // The invariant culture makes "." the decimal separator, whatever the current
                // locale is.
                if (!double.TryParse(numberText, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
                    throw new CalculationParserException(string.Format("Invalid number '{0}'", numberText), start);
                return v => number;
            }

            private Node ParseIdentifier()
            {
                int start = position;
                // ParsePrimary has already checked that the first character is a letter or
                // underscore; later characters may also be digits.
                while (position < text.Length && (char.IsLetterOrDigit(text[position]) || text[position] == '_'))
                    position++;
                var name = text.Substring(start, position - start);

                SkipWhitespace();
                // Whitespace is allowed before "(". Any name followed by "(" is treated as a
                // function call and never as a symbol.
                if (Accept('('))
                {
                    if (!functions.TryGetValue(name, out var function))
                        throw new CalculationParserException(string.Format("Unknown function '{0}'", name), start);

                    var arguments = new List<Node>();
                    SkipWhitespace();
                    // Empty parentheses give zero arguments, which then fails the count check
                    // because every function needs at least one.
                    if (!Accept(')'))
                    {
                        do
                        {
                            // Each argument is a full comparison, and "," and ";" are
                            // interchangeable separators.
                            arguments.Add(ParseComparison());
                            SkipWhitespace();
                        } while (Accept(',') || Accept(';'));

                        if (!Accept(')'))
                            throw new CalculationParserException("Missing ')'", position);
                    }

                    // Wrong argument counts, such as "atan2(1)", are reported at parse time with
                    // the position of the function name.
                    if (arguments.Count < function.minArgs || arguments.Count > function.maxArgs)
                        throw new CalculationParserException(string.Format("Wrong number of arguments for '{0}'", name), start);

                    var args = arguments.ToArray();
                    var f = function.function;
                    // All arguments are evaluated on every call before the function runs, so "if"
                    // computes both branches. round casts its second argument to int.
                    return v => f(args.Select(a => a(v)).ToArray());
                }

                if (constants.TryGetValue(name, out var constant))
                    return v => constant;

                // Duplicates are skipped, so Symbols keeps each name once, in the order of its
                // first appearance.
                if (!symbols.Contains(name))
                    symbols.Add(name);
                // The value is looked up only when the expression is evaluated; a name missing
                // from the dictionary throws at that point.
                return v => v[name];
            }

            /// <summary>
            /// The cursor moves only when the character matches, so callers can try several
            /// alternatives in a row.
            /// </summary>
            private bool Accept(char c)
            {
                if (position < text.Length && text[position] == c)
                {
                    position++;
                    return true;
                }
                return false;
            }

            private void SkipWhitespace()
            {
                while (position < text.Length && char.IsWhiteSpace(text[position]))
                    position++;
            }
        }

        #endregion
    }
}
