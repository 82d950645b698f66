/*
 * Holds a deep copy for a machine's parameter set plus the enums used to describe machines, and a
 * small expression evaluator. MachineParams.Clone starts from a member-wise copy and then replaces
 * each listed reference member with its own clone. MathParser evaluates bracketed expressions in
 * three lazy stages that Solve drives in order: Tokenize turns text into tokens, ShuntingYard
 * reorders them into reverse Polish notation, and Solve computes the result on a value stack. The
 * only state the stages share is the read-only token table and the two settings fixed by the
 * constructor: the angle factor and the comparison tolerance.
 */
using static BeldeNiaLib.FAO;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
namespace BeldeNiaLib
{
    public partial class Machine
    {
        public partial class MachineParams
        {
            /// <summary>
            /// MemberwiseClone copies every field, references included. Each reference member below
            /// is then replaced by the result of its own Clone, or by a new array or list of
            /// element clones, so the copy does not hold these objects of the original. Each of
            /// these members must be non-null, because every one is dereferenced. Any reference
            /// member not handled here stays shared between the original and the copy.
            /// </summary>
            public MachineParams Clone()
            {
                MachineParams q = (MachineParams)MemberwiseClone();
                q.HomePosXYZ = this.HomePosXYZ.Clone();
                q.HomePosABC = this.HomePosABC.Clone();
                q.DefaultMatMin = this.DefaultMatMin.Clone();
                q.DefaultMatMax = this.DefaultMatMax.Clone();
                q.XYZConversionFactor = this.XYZConversionFactor.Clone();
                q.IJKConversionFactor = this.IJKConversionFactor.Clone();
                q.ABCConversionFactor = this.ABCConversionFactor.Clone();
                q.XYZReference = this.XYZReference.Clone();
                q.ABCReference = this.ABCReference.Clone();
                q.DefaultStationsParams = this.DefaultStationsParams.Clone();
                // The array is rebuilt at the original length and each element is cloned, so every
                // element must be non-null as well.
                q.Rot = new Coord[this.Rot.Length];
                for (int i = 0; i < this.Rot.Length; i++)
                {
                    q.Rot[i] = this.Rot[i].Clone();
                }
                q.Ori = new Coord[this.Ori.Length];
                for (int i = 0; i < this.Ori.Length; i++)
                {
                    q.Ori[i] = this.Ori[i].Clone();
                }
                q.Vars = new List<Var>();
                foreach (Var v in Vars)
                {
                    q.Vars.Add(v.Clone());
                }
                // ConvertAll builds a new list of clones, just as the explicit loops do for the
                // other lists.
                q.SpecificVars = SpecificVars.ConvertAll(v => v.Clone());
                q.OffSetTables = new List<OffsetTable>();
                foreach (OffsetTable o in OffSetTables)
                {
                    q.OffSetTables.Add(o.Clone());
                }
                q.ToolDataBase = new List<Tool>();
                foreach (Tool t in ToolDataBase)
                {
                    q.ToolDataBase.Add(t.Clone());
                }
                return q;
            }

            /// <summary>
            /// The values count up from 0, so the underlying int is the number of quarter turns;
            /// for example, p270 is 3.
            /// </summary>
            public enum CameraPitch : int { p0, p90, p180, p270 }           // nasobky 90° s omezenim na <-180,+180>°
            public enum CameraPlane : int { XY, YZ, XZ }                    // mozne roviny kamery
        }

        public enum MachineType { Mill, Lathe, Plasma, Laser, WaterJet, LatheOnSpindle, Robot, Printer }
        public enum SubPgmManagment { Flat, Nested }                        // jak si ridici system udrzuje LIFO stack pri podprogramech, u SI a SIEMENS - linearni, FANUC nested

        public enum WizardIsoType   // typ vystupniho souboru dynamiku
        {
            GCODE_LIGHT, GCODE_EXTENDED, GCODE_BMACROS, CL_DATA_FILE, TABLE_TCP
        }
        public enum WizardMachType  // typ stroje pro dynamiku
        {
            w3A, w4A_A, w4A_B, w4A_C, w4AH_A, w4AH_B, w4AH_C, w5A_AB, w5A_BA, w5A_CA, w5A_CB, w5AH_AB, w5AH_BA, w5AH_CA, w5AH_CB, w5AHH_AB, w5AHH_BA, w5AHH_AC, w5AHH_BC, wLth_ZX, wLth_ZY
        }
    }

    // matematicky analyzator vyrazu
    internal class MathParser
    {
        /// <summary>
        /// Multiplies the argument of SIN, COS and TAN, and divides the result of ASIN, ACOS and
        /// ATAN. With π/180, angles are read and returned in degrees; with 1, they are radians.
        /// </summary>
        private double AngleConversion;                                                                     // prevod mezi deg a rad
        /// <summary>
        /// Used by EQ, NE, GE and LE, and to decide whether an AND or OR operand counts as true. GT
        /// and LT compare strictly, without it.
        /// </summary>
        private double Tolerance;                                                                           // tolerance pro porovnávání floatu

        /// <summary>
        /// Maps source spellings to tokens. Function keys include their opening bracket, so a
        /// single "]" closes a function as it closes a plain group. Keys are uppercase and matched
        /// ordinally, so "sin[" matches nothing. Values whose family is Operator or Function are
        /// looked up again by their TokenType in Solve. Their Value text is never parsed.
        /// </summary>
        private IDictionary<string, Token> TokenDictionary = new Dictionary<string, Token>()
        {
            {"[", new Token("[" , TokenFamily.Group, TokenType.GroupOpen) },
            {"]", new Token("]" , TokenFamily.Group, TokenType.GroupClose) },
            {"ABS[",    new Token("Abs" , TokenFamily.Function, TokenType.Abs) },
            {"FIX[",    new Token("Floor" , TokenFamily.Function, TokenType.Floor) },
            {"FUP[",    new Token("Ceiling" , TokenFamily.Function, TokenType.Ceiling) },
            {"ROUND[",  new Token("Round" , TokenFamily.Function,TokenType.Round) },
            {"SQRT[",   new Token("Sqrt" , TokenFamily.Function, TokenType.Sqrt) },
            {"SQR[",    new Token("Sqr" , TokenFamily.Function, TokenType.Sqr) },
            {"LOG[",    new Token("Log10" , TokenFamily.Function, TokenType.Log10) },
            {"EXP[",    new Token("Exp" , TokenFamily.Function, TokenType.Exp) },
            {"COS[",    new Token("Cos" , TokenFamily.Function, TokenType.Cos) },
            {"SIN[",    new Token("Sin" , TokenFamily.Function, TokenType.Sin) },
            {"TAN[",    new Token("Tan" , TokenFamily.Function, TokenType.Tan) },
            {"ACOS[",   new Token("Acos" , TokenFamily.Function, TokenType.Acos) },
            {"ASIN[",   new Token("Asin" , TokenFamily.Function, TokenType.Asin) },
            {"ATAN[",   new Token("Atan" , TokenFamily.Function, TokenType.Atan) },
            {"+", new Token("+" , TokenFamily.Operator, TokenType.Add , 3) },
            {"-", new Token("-" , TokenFamily.Operator, TokenType.Substract , 3) },
            {"*", new Token("*" , TokenFamily.Operator, TokenType.Multiply , 4) },
            {"/", new Token("/" , TokenFamily.Operator, TokenType.Divide , 4) },
            {"**", new Token("**" , TokenFamily.Operator, TokenType.Pow , 5, true) },   // prave asociativni operator
            {"AND", new Token("&&" , TokenFamily.Operator, TokenType.And , 1) },
            {"OR", new Token("||" , TokenFamily.Operator, TokenType.Or , 1) },
            {"EQ", new Token("==" , TokenFamily.Operator, TokenType.Equal , 2) },
            {"NE", new Token("!=" , TokenFamily.Operator, TokenType.NotEqual , 2) },
            {"GE", new Token(">=" , TokenFamily.Operator, TokenType.GreaterOrEqual , 2) },
            {"LE", new Token("<=" , TokenFamily.Operator, TokenType.LesserOrEQual , 2) },
            {"GT", new Token(">" , TokenFamily.Operator, TokenType.GreaterThan , 2) },
            {"LT", new Token("<" , TokenFamily.Operator, TokenType.LesserThan , 2) }
        };

        /// <summary>
        /// Both settings are fixed for the parser's lifetime. The default tolerance, 1e-6, is used
        /// for every tolerant comparison.
        /// </summary>
        public MathParser(double angleconversion, double tolerance = 0.000001)
        {
            AngleConversion = angleconversion;
            Tolerance = tolerance;
        }

        /// <summary>
        /// NumberStyles.Number accepts a leading sign, a decimal point and thousands separators.
        /// InvariantCulture makes '.' the decimal point whatever the system culture is.
        /// </summary>
        private static NumberStyles NbStyle = System.Globalization.NumberStyles.Number;
        private static CultureInfo Culture = System.Globalization.CultureInfo.InvariantCulture;

        /// <summary>
        /// tk1 is the incoming operator and tk2 is the operator on top of the stack. The result is
        /// true when tk2 must be output before tk1 is pushed.
        /// </summary>
        private bool IsPriority(Token tk1, Token tk2)
        {
            // Priorities: AND/OR 1, comparisons 2, + - 3, * / 4, ** 5, and 6 for the "-1 *" of a
            // sign before a bracket, which binds as a number's sign does. With equal priorities a
            // left-associative operator pops, so "8-3-2" gives 3.
            if (tk1.Priority > tk2.Priority || (tk1.RightAssociative && tk1.Priority == tk2.Priority))
            {
                // A right-associative operator of equal priority stays on the stack, so "2**3**2"
                // becomes 2 3 2 ** ** and evaluates as 2**9 = 512.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Works as a two-mode state machine over the characters. In number mode (IsNum), digits,
        /// '.' and a sign collect into a number. In operator mode, characters collect while some
        /// dictionary key still starts with the buffer. When a character fits neither mode, the
        /// buffer is emitted, the mode flips, and the same character is read again.
        /// </summary>
        private IEnumerable<Token> Tokenize(string expression)
        {
            StringBuilder StrToken = new StringBuilder();
            // Starts in number mode, because an expression is expected to open with an operand or
            // a sign.
            bool IsNum = true;
            // A placeholder with Operator family lets a leading '-' count as a sign. Its empty
            // Value lets the lone-sign check tell it apart from a real operator.
            Token LastToken = new Token("", TokenFamily.Operator, TokenType.Add);

            using (TextReader reader = new StringReader(expression))
            {
                String a;
                int curr;
                while ((curr = reader.Read()) != -1)
                {
                    char ch = (char)curr;

                    // The loop runs until the current character is consumed or dropped. Each
                    // continue, or any path that does not break, reads the same character again in
                    // the other mode.
                    while (true)
                    {
                        // Whitespace is skipped without flushing the buffer, so "1 2" is read as
                        // 12 and "E Q" as EQ.
                        if (char.IsWhiteSpace(ch))
                        {
                            break;
                        }
                        if (IsNum)
                        {
                            if (char.IsDigit(ch) || ch=='.')
                            {
                                StrToken.Append(ch);
                            }
                            else if (ch == '-' && StrToken.Length == 0 && (LastToken.Family == TokenFamily.Operator || LastToken.Family == TokenFamily.Function || LastToken.Type == TokenType.GroupOpen))
                            {
                                // A sign joins the number text, so "2*-3" yields the tokens 2, *,
                                // -3. TryParse in Solve accepts the leading '-'.
                                StrToken.Append(ch);
                            }
                            else
                            {
                                // An empty buffer means the character opens an operator or group,
                                // and only the mode changes.
                                if(StrToken.Length > 0)
                                {
                                    a = StrToken.ToString();
                                    // A lone "-" means the sign was followed by something other
                                    // than a digit. After an opening bracket, a function or an
                                    // operator it becomes "-1 *", so "[-[2]]" gives -2 and "6/-[3]"
                                    // gives -2; at the start it is emitted as the binary
                                    // subtraction operator and Solve treats it as negation when
                                    // fewer than two values are on the stack.
                                    if (a == "-")
                                    {
                                        if (LastToken.Type == TokenType.GroupOpen || LastToken.Family == TokenFamily.Function || (LastToken.Family == TokenFamily.Operator && LastToken.Value != ""))
                                        {
                                            yield return new Token("-1", TokenFamily.Num, TokenType.Num);
                                            // Priority 6 stops this multiply from popping the
                                            // operator before it. For "2**-[3]", the RPN is 2 -1 3
                                            // * **, which gives 0.125. At priority 4 the ** would
                                            // be popped first, giving 2**-1*3 = 1.5.
                                            LastToken = new Token("*", TokenFamily.Operator, TokenType.Multiply, 6);
                                            yield return LastToken;
                                            StrToken.Clear();
                                        }
                                        else
                                        {
                                            // Reached only while LastToken is still the empty
                                            // placeholder, that is, for a sign at the very start.
                                            LastToken = TokenDictionary["-"];
                                            yield return LastToken;
                                            StrToken.Clear();
                                        }
                                    }
                                    else
                                    {
                                        LastToken = new Token(a, TokenFamily.Num, TokenType.Num);
                                        yield return LastToken;
                                        StrToken.Clear();
                                    }
                                }
                                // Switches to operator mode and reprocesses the same character,
                                // which now starts an operator, bracket or keyword.
                                IsNum = false;
                                continue;
                            }
                            // The digit, point or sign is consumed, so reading moves on to the
                            // next character.
                            break;
                        }
                        else
                        {
                            a = ch.ToString();
                            bool Found = false;
                            foreach (KeyValuePair<string, Token> entry in TokenDictionary)
                            {
                                // Greedy prefix test. "*" followed by "*" grows into "**", and
                                // "SQR" followed by "T" keeps growing toward "SQRT[". The buffer
                                // is emitted only once no key can start with the longer text.
                                if (entry.Key.StartsWith(StrToken.ToString()+a, StringComparison.Ordinal))
                                {
                                    Found = true;
                                }
                            }
                            if (Found)
                            {
                                StrToken.Append(ch);
                                break;
                            }
                            else
                            {
                                if (StrToken.Length > 0)
                                {
                                    a = StrToken.ToString();
                                    // The buffer is emitted only if it is a complete key. "SQR"
                                    // alone matches no key, but "SQR[" does.
                                    if (TokenDictionary.ContainsKey(a))
                                    {
                                        LastToken = TokenDictionary[a];
                                        yield return LastToken;
                                        // After an operator or bracket, number mode returns. The
                                        // current character is then reprocessed as a possible
                                        // digit or sign, as in "[2" or "+-3".
                                        IsNum = true;
                                        StrToken.Clear();
                                    }
                                    else
                                    {
                                        // When the buffer is a partial key that cannot be
                                        // extended, the current character is dropped and the
                                        // buffer is kept.
                                        break;
                                    }
                                }
                                else
                                {
                                    // A character that starts no key, such as a lowercase letter
                                    // or ',', is skipped.
                                    break;
                                }
                            }
                        }
                    }
                }
                // Emits whatever the last character left in the buffer, typically a final number
                // or a closing "]".
                if (StrToken.Length > 0)
                {
                    if (IsNum)
                    {
                        yield return new Token(StrToken.ToString(), TokenFamily.Num, TokenType.Num);
                    }
                    else if (TokenDictionary.ContainsKey(StrToken.ToString()))
                    {
                        yield return TokenDictionary[StrToken.ToString()];
                    }
                }
            }
        }

        /// <summary>
        /// Dijkstra's shunting-yard algorithm. Numbers go straight to the output, and operators
        /// wait on a stack until one of lower priority or a closing bracket releases them. For
        /// example, "SIN[30]+1" becomes 30 SIN 1 +.
        /// </summary>
        private IEnumerable<Token> ShuntingYard(IEnumerable<Token> tokens)
        {
            Stack<Token> TokenStack = new Stack<Token>();

            foreach (Token tk in tokens)
            {
                switch (tk.Family)
                {
                    case TokenFamily.Num:
                        yield return tk;
                        break;
                    case TokenFamily.Operator:
                        // Only Operator-family tokens are popped here. Popping therefore stops at
                        // a function or group marker, which keeps operators inside a bracket from
                        // releasing those outside it.
                        while (TokenStack.Any() && TokenStack.Peek().Family == TokenFamily.Operator && IsPriority(tk, TokenStack.Peek()))
                        {
                            yield return TokenStack.Pop();
                        }
                        TokenStack.Push(tk);
                        break;
                    case TokenFamily.Function:
                        // A synthetic group marker goes under the function. The matching "]" then
                        // pops the function right after its argument and removes the marker.
                        TokenStack.Push(new Token("", TokenFamily.Group, TokenType.GroupOpen));
                        TokenStack.Push(tk);
                        break;
                    case TokenFamily.Group:
                        if (tk.Type == TokenType.GroupOpen)
                        {
                            TokenStack.Push(tk);
                        }
                        else
                        {
                            // Brackets must balance. A "]" with no open group empties the stack,
                            // and Stack.Peek then throws InvalidOperationException.
                            while (TokenStack.Peek().Type != TokenType.GroupOpen)
                            {
                                yield return TokenStack.Pop();
                            }
                            TokenStack.Pop();
                        }
                        break;
                }
            }
            // Remaining operators are released in stack order. Leftover group markers are yielded
            // too, and Solve ignores them because its switch has no Group case.
            while (TokenStack.Any())
            {
                yield return TokenStack.Pop();
            }
        }

        /// <summary>
        /// Evaluates the RPN from left to right. Numbers are pushed, operators pop two values, and
        /// functions pop one value. Any number that fails to parse, or any operator or function
        /// that lacks operands, ends the evaluation with 0.0. An empty expression also gives 0.0.
        /// </summary>
        public double Solve(string exp)
        {
            double result = 0.0;
            bool OK;

            // syntaktická analýza
            List<Token> tkns = Tokenize(exp).ToList();
            // zápis ve zpětné polské notaci
            tkns = ShuntingYard(tkns).ToList();
            // vyhodnocení

            Stack<double> ValueStack = new Stack<double>();
            foreach (Token tk in tkns)
            {
                switch (tk.Family)
                {
                    case TokenFamily.Num:
                        // Parsing uses the invariant culture, so "1.5" is read as one and a half
                        // on any system.
                        OK = double.TryParse(tk.Value, NbStyle, Culture, out result);
                        if (OK==false)
                        {
                            return 0.0;
                        }
                        ValueStack.Push(result);
                        break;
                    case TokenFamily.Operator:
                        if (ValueStack.Count() >= 2)
                        {
                            // The right operand is popped first, so for "8-3", x1 is 8 and x2 is
                            // 3.
                            double x2 = ValueStack.Pop();
                            double x1 = ValueStack.Pop();

                            switch (tk.Type)
                            {
                                case TokenType.Add:
                                    result = x1 + x2;
                                    break;
                                case TokenType.Substract:
                                    result = x1 - x2;
                                    break;
                                case TokenType.Multiply:
                                    result = x1 * x2;
                                    break;
                                case TokenType.Divide:
                                    result = x1 / x2;
                                    break;
                                case TokenType.Pow:
                                    result = Math.Pow(x1, x2);
                                    break;
                                case TokenType.Equal:
                                    // Equality within tolerance. With the default 1e-6, "1 EQ
                                    // 1.0000001" gives 1.
                                    if (Math.Abs(x1 - x2) < Tolerance)
                                    {
                                        result = 1;
                                    }
                                    else
                                    {
                                        result = 0;
                                    }
                                    break;
                                case TokenType.NotEqual:
                                    if (Math.Abs(x1 - x2) > Tolerance)
                                    {
                                        result = 1;
                                    }
                                    else
                                    {
                                        result = 0;
                                    }
                                    break;
                                case TokenType.GreaterOrEqual:
                                    if (x1 > x2 || Math.Abs(x1 - x2) < Tolerance)
                                    {
                                        result = 1;
                                    }
                                    else
                                    {
                                        result = 0;
                                    }
                                    break;
                                case TokenType.LesserOrEQual:
                                    if (x1 < x2 || Math.Abs(x1 - x2) < Tolerance)
                                    {
                                        result = 1;
                                    }
                                    else
                                    {
                                        result = 0;
                                    }
                                    break;
                                case TokenType.GreaterThan:
                                    // No tolerance is applied here, so "1 GT 0.9999999" gives 1
                                    // even though EQ would treat the two values as equal.
                                    if (x1 > x2 )
                                    {
                                        result = 1;
                                    }
                                    else
                                    {
                                        result = 0;
                                    }
                                        break;
                                case TokenType.LesserThan:
                                    if (x1 < x2)
                                    {
                                        result = 1;
                                    }
                                    else
                                    {
                                        result = 0;
                                    }
                                    break;
                                case TokenType.And:
                                    // An operand is true only when it lies within tolerance of 1.
                                    // So "2 AND 1" gives 0, and "0.5 OR 0" gives 0.
                                    if (Math.Abs(x1-1.0) < Tolerance && Math.Abs(x2 - 1.0) < Tolerance )
                                    {
                                        result = 1;
                                    }
                                    else
                                    {
                                        result = 0;
                                    }
                                        break;
                                case TokenType.Or:
                                    if (Math.Abs(x1 - 1.0) < Tolerance || Math.Abs(x2 - 1.0) < Tolerance)
                                    {
                                        result = 1;
                                    }
                                    else
                                    {
                                        result = 0;
                                    }
                                        break;

                            }
                            ValueStack.Push(result);
                        }
                        else
                        {
                            // With fewer than two values, a minus acts as negation. A leading
                            // "-[2]" becomes 2 - in RPN and gives -2.
                            if (tk.Type == TokenType.Substract)
                            {
                                result = -1.0 * ValueStack.Pop();
                                ValueStack.Push(result);
                            }
                            else
                            {
                                // Any other operator that lacks operands makes the whole
                                // expression evaluate to 0.0.
                                return 0.0;
                            }
                        }
                        break;
                    case TokenFamily.Function:
                        if (ValueStack.Count() >= 1)
                        {
                            switch (tk.Type)
                            {
                                case TokenType.Abs:
                                    result = Math.Abs(ValueStack.Pop());
                                    break;
                                case TokenType.Floor:
                                    // FIX rounds toward negative infinity and FUP toward positive
                                    // infinity, so FIX[-1.5] is -2 and FUP[-1.5] is -1.
                                    result = Math.Floor(ValueStack.Pop());
                                    break;
                                case TokenType.Ceiling:
                                    result = Math.Ceiling(ValueStack.Pop());
                                    break;
                                case TokenType.Round:
                                    // Math.Round without a mode rounds half to even, so ROUND[2.5]
                                    // gives 2 and ROUND[3.5] gives 4.
                                    result = Math.Round(ValueStack.Pop());
                                    break;
                                case TokenType.Sqrt:
                                    result = Math.Sqrt(ValueStack.Pop());
                                    break;
                                case TokenType.Sqr:
                                    result = Math.Pow(ValueStack.Pop(), 2.0);
                                    break;
                                case TokenType.Log10:
                                    result = Math.Log10(ValueStack.Pop());
                                    break;
                                case TokenType.Exp:
                                    result = Math.Exp(ValueStack.Pop());
                                    break;
                                case TokenType.Cos:
                                    // The argument is scaled by AngleConversion before the call.
                                    // With π/180, SIN[30] becomes Math.Sin(0.5236), which is 0.5.
                                    result = Math.Cos(AngleConversion * ValueStack.Pop());
                                    break;
                                case TokenType.Sin:
                                    result = Math.Sin(AngleConversion * ValueStack.Pop());
                                    break;
                                case TokenType.Tan:
                                    result = Math.Tan(AngleConversion * ValueStack.Pop());
                                    break;
                                case TokenType.Acos:
                                    // The inverse functions give their angle in the same unit,
                                    // so ACOS[0.5] gives 60 for degrees.
                                    result = Math.Acos(ValueStack.Pop()) / AngleConversion;
                                    break;
                                case TokenType.Asin:
                                    result = Math.Asin(ValueStack.Pop()) / AngleConversion;
                                    break;
                                case TokenType.Atan:
                                    result = Math.Atan(ValueStack.Pop()) / AngleConversion;
                                    break;
                            }
                            ValueStack.Push(result);
                        }
                        else
                        {
                            // A function with no value on the stack makes the whole expression
                            // evaluate to 0.0.
                            return 0.0;
                        }
                        break;
                }
            }
            // Returns the value last parsed or computed, rather than the stack top. For a complete
            // expression the last RPN token produces the final value, so the two agree.
            return result;
        }

        /// <summary>
        /// Family steers both stages. ShuntingYard routes each token by family, and Solve decides
        /// by family whether to parse the token or apply it to one or two values.
        /// </summary>
        private enum TokenFamily
        {
            Num,
            Group,
            Operator,
            Function
        }

        /// <summary>
        /// Tells apart the members of one family: the bracket direction, or which operation Solve
        /// applies.
        /// </summary>
        private enum TokenType
        {
            Num,
            GroupOpen, GroupClose,
            Add, Substract, Multiply, Divide, Pow,
            Abs, Floor, Ceiling,Round,
            Sqrt, Sqr,
            Log10, Exp,
            Cos, Sin, Tan,
            Acos, Asin, Atan,
            Equal, NotEqual, GreaterOrEqual, LesserOrEQual, GreaterThan, LesserThan,
            And, Or
        }

        /// <summary>
        /// Value is parsed only for Num tokens. Operator and function tokens carry display text
        /// that Solve never reads. Priority matters only for operators, and non-operators keep the
        /// default of 0.
        /// </summary>
        private class Token
        {
            public TokenFamily Family;
            public TokenType Type;
            public string Value;
            public int Priority;
            public bool RightAssociative;

            public Token(string v, TokenFamily f, TokenType t, int p = 0, bool ra = false)
            {
                Value = v;
                Family = f;
                Type = t;
                Priority = p;
                RightAssociative = ra;
            }
        };
    }
}
