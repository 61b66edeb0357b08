// Stand-in for the vendor data library's criteria language (Data.Filtering): CriteriaOperator.Parse
// reads the forms a data source filter needs, and a parsed criteria becomes an SQL condition whose
// values are command parameters, so the database evaluates it. The forms: [Field]; 'text' (''
// for a quote), numbers, True, False, Null, #2024-01-31# or #2024-01-31 13:45:00#; = == <> != <
// <= > >=; Is [Not] Null; [Not] In (value, ...); And &&, Or ||, Not !; parentheses. Keywords
// ignore case.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace DevExpress.Data.Filtering {
	public abstract partial class CriteriaOperator {
		/// <summary>
		/// Reads a criteria in the forms listed at the top of this file; other text throws
		/// FormatException.
		/// </summary>
		public static CriteriaOperator Parse(string criteria) {
			if(criteria == null)
				throw new ArgumentNullException("criteria");
			return new CriteriaParser(criteria).ParseAll();
		}
		/// <summary>
		/// Appends the criteria as an SQL condition; addParameter takes a value and gives the
		/// placeholder that stands for it.
		/// </summary>
		internal abstract void AppendSql(StringBuilder sql, Func<object, string> addParameter);
		/// <summary>
		/// A table or column name as a quoted SQL identifier.
		/// </summary>
		internal static string QuoteSqlName(string name) {
			return "\"" + name.Replace("\"", "\"\"") + "\"";
		}
	}

	sealed class PropertyCriteria : CriteriaOperator {
		readonly string name;
		public PropertyCriteria(string name) {
			this.name = name;
		}
		internal override void AppendSql(StringBuilder sql, Func<object, string> addParameter) {
			sql.Append(QuoteSqlName(name));
		}
	}

	sealed class ValueCriteria : CriteriaOperator {
		readonly object value;
		public ValueCriteria(object value) {
			this.value = value;
		}
		internal override void AppendSql(StringBuilder sql, Func<object, string> addParameter) {
			sql.Append(value == null ? "NULL" : addParameter(value));
		}
	}

	/// <summary>
	/// Operands joined by an operator, between a prefix and a suffix: "(a = b)", "(a AND b)",
	/// "(NOT a)", "(a IS NULL)", "(b, c)".
	/// </summary>
	sealed class CompositeCriteria : CriteriaOperator {
		readonly string prefix, separator, suffix;
		readonly IList<CriteriaOperator> operands;
		public CompositeCriteria(string prefix, string separator, string suffix, params CriteriaOperator[] operands) {
			this.prefix = prefix;
			this.separator = separator;
			this.suffix = suffix;
			this.operands = operands;
		}
		internal override void AppendSql(StringBuilder sql, Func<object, string> addParameter) {
			sql.Append(prefix);
			for(int i = 0; i < operands.Count; i++) {
				if(i > 0)
					sql.Append(separator);
				operands[i].AppendSql(sql, addParameter);
			}
			sql.Append(suffix);
		}
	}

	/// <summary>
	/// Recursive descent over the tokens: Or binds loosest, then And, Not, then comparisons.
	/// </summary>
	class CriteriaParser {
		static readonly string[] Symbols = { "==", "<>", "!=", "<=", ">=", "&&", "||", "=", "<", ">", "!", "(", ")", "," };
		readonly string text;
		readonly List<object> tokens = new List<object>();
		int position;
		public CriteriaParser(string text) {
			this.text = text;
			Tokenize();
		}
		public CriteriaOperator ParseAll() {
			CriteriaOperator result = ParseOr();
			if(position < tokens.Count)
				throw Error("Unexpected '" + tokens[position] + "'");
			return result;
		}
		CriteriaOperator ParseOr() {
			CriteriaOperator left = ParseAnd();
			while(Accept("Or") || Accept("||"))
				left = new CompositeCriteria("(", " OR ", ")", left, ParseAnd());
			return left;
		}
		CriteriaOperator ParseAnd() {
			CriteriaOperator left = ParseNot();
			while(Accept("And") || Accept("&&"))
				left = new CompositeCriteria("(", " AND ", ")", left, ParseNot());
			return left;
		}
		CriteriaOperator ParseNot() {
			if(Accept("Not") || Accept("!"))
				return new CompositeCriteria("(NOT ", "", ")", ParseNot());
			return ParseComparison();
		}
		CriteriaOperator ParseComparison() {
			CriteriaOperator left = ParsePrimary();
			if(Accept("Is")) {
				bool not = Accept("Not");
				Expect("Null");
				return new CompositeCriteria("(", "", not ? " IS NOT NULL)" : " IS NULL)", left);
			}
			bool notIn = Accept("Not");
			if(notIn || Accept("In")) {
				if(notIn)
					Expect("In");
				Expect("(");
				List<CriteriaOperator> values = new List<CriteriaOperator> { ParsePrimary() };
				while(Accept(","))
					values.Add(ParsePrimary());
				Expect(")");
				return new CompositeCriteria("(", notIn ? " NOT IN " : " IN ", ")", left, new CompositeCriteria("(", ", ", ")", values.ToArray()));
			}
			foreach(string op in new[] { "==", "=", "<>", "!=", "<=", ">=", "<", ">" })
				if(Accept(op))
					return new CompositeCriteria("(", op == "==" ? " = " : op == "!=" ? " <> " : " " + op + " ", ")", left, ParsePrimary());
			return left;
		}
		CriteriaOperator ParsePrimary() {
			if(position >= tokens.Count)
				throw Error("Unexpected end");
			if(Accept("(")) {
				CriteriaOperator inner = ParseOr();
				Expect(")");
				return inner;
			}
			object token = tokens[position++];
			if(token is Operand)
				return ((Operand)token).Criteria;
			string word = token as string;
			if(string.Equals(word, "True", StringComparison.OrdinalIgnoreCase) || string.Equals(word, "False", StringComparison.OrdinalIgnoreCase))
				return new ValueCriteria(bool.Parse(word));
			if(string.Equals(word, "Null", StringComparison.OrdinalIgnoreCase))
				return new ValueCriteria(null);
			throw Error("Unexpected '" + token + "'");
		}
		bool Accept(string word) {
			string token = position < tokens.Count ? tokens[position] as string : null;
			if(token == null || !string.Equals(token, word, StringComparison.OrdinalIgnoreCase))
				return false;
			position++;
			return true;
		}
		void Expect(string word) {
			if(!Accept(word))
				throw Error("Expected '" + word + "'");
		}
		FormatException Error(string message) {
			return new FormatException(string.Format("{0} in the criteria '{1}'.", message, text));
		}
		/// <summary>
		/// Splits the text into words and symbols (strings) and operands (properties, values).
		/// </summary>
		void Tokenize() {
			int i = 0;
			while(i < text.Length) {
				char c = text[i];
				if(char.IsWhiteSpace(c)) {
					i++;
				}
				else if(c == '[') {
					int end = text.IndexOf(']', i);
					if(end < 0)
						throw Error("Unclosed '['");
					tokens.Add(new Operand(new PropertyCriteria(text.Substring(i + 1, end - i - 1))));
					i = end + 1;
				}
				else if(c == '\'') {
					StringBuilder value = new StringBuilder();
					for(i++; ; i++) {
						if(i >= text.Length)
							throw Error("Unclosed string");
						if(text[i] == '\'') {
							if(i + 1 < text.Length && text[i + 1] == '\'')
								i++;
							else
								break;
						}
						value.Append(text[i]);
					}
					tokens.Add(new Operand(new ValueCriteria(value.ToString())));
					i++;
				}
				else if(c == '#') {
					int end = text.IndexOf('#', i + 1);
					DateTime date;
					if(end < 0 || !DateTime.TryParse(text.Substring(i + 1, end - i - 1), CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
						throw Error("Bad date");
					tokens.Add(new Operand(new ValueCriteria(date)));
					i = end + 1;
				}
				else if(char.IsDigit(c) || c == '.' || (c == '-' && i + 1 < text.Length && char.IsDigit(text[i + 1]) && !(tokens.LastOrDefault() is Operand || ")".Equals(tokens.LastOrDefault())))) {
					int start = i++;
					while(i < text.Length && (char.IsDigit(text[i]) || text[i] == '.' || char.ToUpperInvariant(text[i]) == 'E' || ((text[i] == '+' || text[i] == '-') && char.ToUpperInvariant(text[i - 1]) == 'E')))
						i++;
					string number = text.Substring(start, i - start);
					long integer;
					double real;
					if(long.TryParse(number, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out integer))
						tokens.Add(new Operand(new ValueCriteria(integer)));
					else if(double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out real))
						tokens.Add(new Operand(new ValueCriteria(real)));
					else
						throw Error("Bad number '" + number + "'");
				}
				else if(char.IsLetter(c) || c == '_') {
					int start = i;
					while(i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_'))
						i++;
					tokens.Add(text.Substring(start, i - start));
				}
				else {
					string symbol = Symbols.FirstOrDefault(s => string.CompareOrdinal(text, i, s, 0, s.Length) == 0);
					if(symbol == null)
						throw Error("Unexpected '" + c + "'");
					tokens.Add(symbol);
					i += symbol.Length;
				}
			}
		}
		/// <summary>
		/// A token that is already a criteria, kept apart from words so that a quoted 'And' is a value.
		/// </summary>
		class Operand {
			public Operand(CriteriaOperator criteria) {
				Criteria = criteria;
			}
			public CriteriaOperator Criteria { get; private set; }
			public override string ToString() {
				return "operand";
			}
		}
	}
}
