using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using BelbeTra.DAL;

namespace BelbeTraSystem.Data
{
    /// <summary>
    /// Translation of the T-SQL that the services write into MySQL. Text inside string literals,
    /// backquotes and comments is left alone, so SQL already written for MySQL comes through unchanged.
    /// </summary>
    public partial class DataAccessLayer
    {
        private static readonly string[] DateUnits = { "YEAR", "QUARTER", "MONTH", "WEEK", "DAY", "HOUR", "MINUTE", "SECOND" };

        private static readonly Dictionary<string, string> DateUnitAliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "yy", "YEAR" }, { "yyyy", "YEAR" }, { "qq", "QUARTER" }, { "q", "QUARTER" }, { "mm", "MONTH" }, { "m", "MONTH" },
            { "wk", "WEEK" }, { "ww", "WEEK" }, { "dd", "DAY" }, { "d", "DAY" }, { "hh", "HOUR" }, { "mi", "MINUTE" }, { "n", "MINUTE" },
            { "ss", "SECOND" }, { "s", "SECOND" },
        };

        /// <summary>
        /// The statement in MySQL: [name] to `name` (when processBrackets), TOP n to LIMIT n,
        /// two-argument ISNULL to IFNULL, GETDATE(), GETUTCDATE(), NEWID(), SCOPE_IDENTITY(),
        /// LEN, DATEDIFF(unit, a, b), DATEADD(unit, n, d), dbo. prefixes and WITH (NOLOCK) hints
        /// dropped, FROM after a DELETE that lacks it, a ';' between statements that T-SQL runs
        /// one after the other without one, text joined with '+' to CONCAT, CONVERT(type, x) to
        /// CAST(x AS type), CAST to NVARCHAR/VARCHAR as CAST to CHAR, DATALENGTH to LENGTH, a single
        /// backslash in a string literal (an ordinary character in T-SQL) doubled, SUBSTRING(x, 0, n)
        /// as T-SQL counts it, a bare * after other select items to table.*, a select item
        /// "alias = expression" to "expression AS alias", and a count of the groups of a derived
        /// table that refers to the query around it counted without the derived table; also
        /// CHARINDEX to LOCATE, CAST(x AS bit), "UPDATE t SET ... FROM t WHERE", a UNION's ORDER BY
        /// on a column the first SELECT aliases, and a REGEXP's lone POSIX class put in brackets.
        /// </summary>
        public static string TSqlToMySql(string sql, bool processBrackets)
        {
            if (string.IsNullOrEmpty(sql))
            {
                return sql;
            }
            sql = UnionOrderByAliases(sql);
            StringBuilder sb = new StringBuilder(sql.Length + 16);
            // LIMIT clauses waiting for the end of their SELECT, by parenthesis depth.
            Dictionary<int, string> limits = new Dictionary<int, string>();
            int depth = 0;
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                if (c == '\'')
                {
                    int literalStart = sb.Length;
                    i = CopyLiteral(sql, i, sb);
                    if (EndsWithWord(sb.ToString(0, literalStart), "REGEXP"))
                    {
                        string literal = sb.ToString(literalStart, sb.Length - literalStart);
                        sb.Length = literalStart;
                        sb.Append(PosixClassesInBrackets(literal));
                    }
                    continue;
                }
                int end = SkipQuoted(sql, i);
                if (end > i)
                {
                    sb.Append(sql, i, end - i);
                    i = end;
                    continue;
                }
                if (c == '[' && processBrackets)
                {
                    int close = sql.IndexOf(']', i);
                    if (close > i && sql.IndexOfAny(new[] { '\'', '\n', '[' }, i + 1, close - i - 1) < 0)
                    {
                        sb.Append('`').Append(sql, i + 1, close - i - 1).Append('`');
                        i = close + 1;
                        continue;
                    }
                }
                if (c == '*' && sb.ToString().TrimEnd().EndsWith(","))
                {
                    // "SELECT a, * FROM t": MySQL takes the bare * only first in the list.
                    string table = FromTable(sql, i + 1);
                    if (table != null)
                    {
                        sb.Append(table).Append(".*");
                        i++;
                        continue;
                    }
                }
                if (c == '(')
                {
                    depth++;
                }
                else if (c == ')' || c == ';')
                {
                    FlushLimit(sb, limits, depth);
                    if (c == ')')
                    {
                        depth--;
                    }
                }
                if (IsWordStart(sql, i))
                {
                    int wordEnd = i;
                    while (wordEnd < sql.Length && IsWordChar(sql[wordEnd]))
                    {
                        wordEnd++;
                    }
                    string word = sql.Substring(i, wordEnd - i);
                    int next = TranslateWord(sql, word, i, wordEnd, sb, limits, depth, processBrackets);
                    if (next > i)
                    {
                        i = next;
                        continue;
                    }
                    sb.Append(word);
                    i = wordEnd;
                    continue;
                }
                sb.Append(c);
                i++;
            }
            for (int d = depth; d >= 0; d--)
            {
                FlushLimit(sb, limits, d);
            }
            return CountGroups(SelectAssignments(ConcatStrings(sb.ToString())));
        }

        private static readonly Regex CountOverDerived = new Regex(@"\bSELECT\s+COUNT\s*\(\s*(?<c>[\w.`]+)\s*\)(?<as>\s+(AS\s+)?(?!FROM\b)[\w`]+)?\s+FROM\s*\(", RegexOptions.IgnoreCase);
        private static readonly Regex DerivedAlias = new Regex(@"\G\s*(AS\s+)?[\w`]+\s*(?=\)|;|$)", RegexOptions.IgnoreCase);

        /// <summary>
        /// T-SQL lets a derived table refer to the columns of the query around it; MariaDB (and MySQL
        /// before 8.0.14) does not. "SELECT COUNT(c) FROM (SELECT k1, ..., kn FROM ... GROUP BY k1, ..., kn) t"
        /// whose FROM part names a table that it does not join counts the groups in which c is not NULL:
        /// it becomes the count of the distinct key tuples (NULL-safe) of those rows, with no derived table.
        /// </summary>
        private static string CountGroups(string sql)
        {
            int start = 0;
            Match m;
            while ((m = CountOverDerived.Match(sql, start)).Success)
            {
                start = m.Index + 1;
                int open = m.Index + m.Length - 1, close;
                if (SplitArguments(sql, open, out close) == null)
                {
                    continue;
                }
                Match alias = DerivedAlias.Match(sql, close + 1);
                string count = alias.Success ? GroupCount(m.Groups["c"].Value, sql.Substring(open + 1, close - open - 1).Trim(), m.Groups["as"].Value) : null;
                if (count != null)
                {
                    sql = sql.Substring(0, m.Index) + count + sql.Substring(alias.Index + alias.Length);
                }
            }
            return sql;
        }

        /// <summary>
        /// The query counting the groups of the grouped select (under the alias as), or null when it
        /// is not one whose groups can be counted so or it refers to no table outside.
        /// </summary>
        private static string GroupCount(string counted, string select, string alias)
        {
            string top = TopLevelOnly(select);
            Match parts = Regex.Match(top, @"^SELECT\s(?<items>.+?)\sFROM\s(?<body>.+?)\sGROUP\s+BY\s(?<keys>.+)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!parts.Success || Regex.IsMatch(parts.Groups["keys"].Value, @"\b(HAVING|ORDER|LIMIT|FROM|WHERE)\b", RegexOptions.IgnoreCase))
            {
                return null;
            }
            Func<Group, List<string>> split = g =>
            {
                List<string> pieces = new List<string>();
                for (int i = g.Index, from = g.Index; i <= g.Index + g.Length; i++)
                {
                    if (i == g.Index + g.Length || top[i] == ',')
                    {
                        pieces.Add(select.Substring(from, i - from).Trim());
                        from = i + 1;
                    }
                }
                return pieces;
            };
            List<string> keys = split(parts.Groups["keys"]);
            List<string[]> items = split(parts.Groups["items"]).Select(i => new { i, m = Regex.Match(i, @"^(?<e>.+?)\s+(AS\s+)?(?<a>[A-Za-z_]\w*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline) })
                .Select(x => x.m.Success ? new[] { x.m.Groups["e"].Value, x.m.Groups["a"].Value } : new[] { x.i, x.i.Split('.').Last() }).ToList();
            Func<string, string> norm = t => Regex.Replace(t, @"\s+", "").Replace("`", "").ToLowerInvariant();
            string expression = items.Where(i => norm(i[1]) == norm(counted.Split('.').Last()) || norm(i[0]) == norm(counted)).Select(i => i[0]).FirstOrDefault();
            if (expression == null || !items.Select(i => norm(i[0])).OrderBy(k => k).SequenceEqual(keys.Select(norm).OrderBy(k => k)))
            {
                return null;
            }
            // The tables and aliases the FROM part joins, and the qualifiers its own level uses.
            string body = "FROM " + top.Substring(parts.Groups["body"].Index, parts.Groups["body"].Length);
            HashSet<string> joined = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (Match t in Regex.Matches(body, @"\b(FROM|JOIN)\s+`?(?<t>\w+)`?(\s+(AS\s+)?(?!(ON|JOIN|LEFT|RIGHT|INNER|OUTER|CROSS|WHERE)\b)(?<a>\w+))?", RegexOptions.IgnoreCase))
            {
                joined.Add(t.Groups["t"].Value);
                joined.Add(t.Groups["a"].Value);
            }
            if (Regex.Matches(body, @"(?<![\w.`])`?(?<q>[A-Za-z_]\w*)`?\.\w").Cast<Match>().All(q => joined.Contains(q.Groups["q"].Value)))
            {
                return null;
            }
            string tuple = string.Join(", CHAR(9), ", keys.Select(k => "IFNULL(CONCAT('=', " + k + "), '~')"));
            return "SELECT COUNT(DISTINCT CASE WHEN " + expression + " IS NOT NULL THEN CONCAT(" + tuple + ") END)" + alias + " FROM "
                + select.Substring(parts.Groups["body"].Index, parts.Groups["body"].Length).Trim();
        }

        /// <summary>
        /// The text with string literals, quoted names, comments and what stands inside parentheses
        /// blanked out (same length), so that only its own level is left to read.
        /// </summary>
        private static string TopLevelOnly(string sql)
        {
            char[] text = sql.ToCharArray();
            int depth = 0;
            for (int i = 0; i < sql.Length; i++)
            {
                int end = SkipQuoted(sql, i);
                if (end > i)
                {
                    for (int j = i; j < end; j++) text[j] = ' ';
                    i = end - 1;
                    continue;
                }
                if (sql[i] == ')') depth--;
                if (depth > 0) text[i] = ' ';
                if (sql[i] == '(') depth++;
            }
            return new string(text);
        }

        private static readonly HashSet<string> SelectListEnds = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "FROM", "INTO", "WHERE", "GROUP", "HAVING", "ORDER", "UNION", "LIMIT",
        };

        /// <summary>
        /// T-SQL names a select item also as "alias = expression"; MySQL reads that as a comparison.
        /// An item of a select list that is a plain name, '=' and an expression without its own AS
        /// becomes "expression AS name".
        /// </summary>
        private static string SelectAssignments(string sql)
        {
            // Select items (start, end), and where the item being read starts, by parenthesis depth.
            List<int[]> items = new List<int[]>();
            Dictionary<int, int> itemStart = new Dictionary<int, int>();
            int depth = 0;
            int i = 0;
            while (i < sql.Length)
            {
                int end = SkipQuoted(sql, i);
                if (end > i)
                {
                    i = end;
                    continue;
                }
                char c = sql[i];
                int start;
                if ((c == ')' || c == ';' || c == ',') && itemStart.TryGetValue(depth, out start))
                {
                    items.Add(new[] { start, i });
                    if (c == ',') itemStart[depth] = i + 1; else itemStart.Remove(depth);
                }
                if (c == '(') depth++;
                else if (c == ')') depth--;
                if (IsWordStart(sql, i))
                {
                    int wordEnd = i;
                    while (wordEnd < sql.Length && IsWordChar(sql[wordEnd])) wordEnd++;
                    string word = sql.Substring(i, wordEnd - i);
                    if (word.Equals("SELECT", StringComparison.OrdinalIgnoreCase))
                    {
                        itemStart[depth] = wordEnd;
                    }
                    else if (SelectListEnds.Contains(word) && itemStart.TryGetValue(depth, out start))
                    {
                        items.Add(new[] { start, i });
                        itemStart.Remove(depth);
                    }
                    i = wordEnd;
                    continue;
                }
                i++;
            }
            foreach (int start in itemStart.Values)
            {
                items.Add(new[] { start, sql.Length });
            }
            StringBuilder sb = new StringBuilder(sql);
            // Items are rewritten from the last; an item holding rewritten ones (a subquery) ends later by their growth.
            List<int[]> done = new List<int[]>();
            foreach (int[] item in items.OrderByDescending(r => r[0]))
            {
                int itemEnd = item[1] + done.Where(d => d[0] < item[1]).Sum(d => d[1]);
                string text = sb.ToString(item[0], itemEnd - item[0]);
                int nameStart = SkipSpace(text, 0);
                int nameEnd = nameStart;
                while (nameEnd < text.Length && IsWordChar(text[nameEnd])) nameEnd++;
                int eq = SkipSpace(text, nameEnd);
                if (nameEnd == nameStart || !IsWordStart(text, nameStart) || eq >= text.Length || text[eq] != '=' || (eq + 1 < text.Length && text[eq + 1] == '='))
                {
                    continue;
                }
                string expression = text.Substring(eq + 1).Trim();
                if (expression.Length == 0 || HasTopLevelWord(expression, "AS"))
                {
                    continue;
                }
                string trailing = text.Substring(text.TrimEnd().Length);
                string named = text.Substring(0, nameStart) + expression + " AS " + text.Substring(nameStart, nameEnd - nameStart) + trailing;
                sb.Remove(item[0], text.Length).Insert(item[0], named);
                done.Add(new[] { item[0], named.Length - text.Length });
            }
            return sb.ToString();
        }

        /// <summary>
        /// Whether the word stands in the text outside parentheses, literals and quoted names.
        /// </summary>
        private static bool HasTopLevelWord(string text, string word)
        {
            int depth = 0;
            int i = 0;
            while (i < text.Length)
            {
                int end = SkipQuoted(text, i);
                if (end > i)
                {
                    i = end;
                    continue;
                }
                if (text[i] == '(') depth++;
                else if (text[i] == ')') depth--;
                else if (depth == 0 && IsWordStart(text, i) && string.Compare(text, i, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) == 0
                         && (i + word.Length >= text.Length || !IsWordChar(text[i + word.Length])))
                {
                    return true;
                }
                i++;
            }
            return false;
        }

        private static bool EndsWithWord(string text, string word)
        {
            string trimmed = text.TrimEnd();
            return trimmed.EndsWith(word, StringComparison.OrdinalIgnoreCase)
                && (trimmed.Length == word.Length || !IsWordChar(trimmed[trimmed.Length - word.Length - 1]));
        }

        /// <summary>
        /// A POSIX class standing alone in a regular expression ('KB[:digit:]', which MySQL 8
        /// takes) written inside a bracket expression ('KB[[:digit:]]'), as MariaDB needs it.
        /// </summary>
        private static string PosixClassesInBrackets(string literal)
        {
            StringBuilder sb = new StringBuilder(literal.Length + 8);
            bool inBrackets = false;
            for (int i = 0; i < literal.Length; i++)
            {
                char c = literal[i];
                if (!inBrackets && c == '[')
                {
                    int close = literal.IndexOf(":]", i + 2, StringComparison.Ordinal);
                    if (i + 1 < literal.Length && literal[i + 1] == ':' && close > i && literal.Substring(i + 2, close - i - 2).All(char.IsLetter))
                    {
                        sb.Append('[').Append(literal, i, close + 2 - i).Append(']');
                        i = close + 1;
                        continue;
                    }
                    inBrackets = true;
                    sb.Append(c);
                    if (i + 1 < literal.Length && literal[i + 1] == '^') sb.Append(literal[++i]);
                    if (i + 1 < literal.Length && literal[i + 1] == ']') sb.Append(literal[++i]);
                    continue;
                }
                if (inBrackets && c == '[' && i + 1 < literal.Length && literal[i + 1] == ':')
                {
                    int close = literal.IndexOf(":]", i + 2, StringComparison.Ordinal);
                    if (close > i)
                    {
                        sb.Append(literal, i, close + 2 - i);
                        i = close + 1;
                        continue;
                    }
                }
                if (inBrackets && c == ']')
                {
                    inBrackets = false;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        private static bool IsWordAt(string sql, int i, string word)
        {
            return IsWordStart(sql, i) && string.Compare(sql, i, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) == 0
                && (i + word.Length >= sql.Length || !IsWordChar(sql[i + word.Length]));
        }

        /// <summary>
        /// The spans of the comma separated items from start on, at that parenthesis level, up to
        /// one of the end words, a closing ')', a ';' or the end.
        /// </summary>
        private static List<int[]> ListItems(string sql, int start, IEnumerable<string> endWords)
        {
            List<int[]> items = new List<int[]>();
            int depth = 0, itemStart = start, i = start;
            for (; i < sql.Length; i++)
            {
                int end = SkipQuoted(sql, i);
                if (end > i)
                {
                    i = end - 1;
                    continue;
                }
                char c = sql[i];
                if (c == '(') depth++;
                else if (c == ')' && --depth < 0) break;
                else if (depth == 0 && c == ';') break;
                else if (depth == 0 && c == ',')
                {
                    items.Add(new[] { itemStart, i });
                    itemStart = i + 1;
                }
                else if (depth == 0 && endWords.Any(w => IsWordAt(sql, i, w)))
                {
                    break;
                }
            }
            items.Add(new[] { itemStart, i });
            return items;
        }

        /// <summary>
        /// The positions of the word outside literals, names and comments.
        /// </summary>
        private static List<int> WordPositions(string sql, string word)
        {
            List<int> found = new List<int>();
            for (int i = 0; i < sql.Length; i++)
            {
                int end = SkipQuoted(sql, i);
                if (end > i)
                {
                    i = end - 1;
                    continue;
                }
                if (IsWordAt(sql, i, word))
                {
                    found.Add(i);
                }
            }
            return found;
        }

        /// <summary>
        /// The ORDER BY of a UNION: T-SQL also takes the column of a first-SELECT item that has an
        /// alias ("x.name AS n ... ORDER BY name"); MySQL only the result's names, so the alias.
        /// </summary>
        private static string UnionOrderByAliases(string sql)
        {
            List<int> orders = WordPositions(sql, "ORDER");
            for (int o = orders.Count - 1; o >= 0; o--)
            {
                int by = SkipSpace(sql, orders[o] + 5);
                string statement = sql.Substring(0, orders[o]);
                int begin = statement.LastIndexOf(';') + 1;
                statement = statement.Substring(begin);
                List<int> unions = WordPositions(statement, "UNION"), selects = WordPositions(statement, "SELECT");
                if (!IsWordAt(sql, by, "BY") || unions.Count == 0 || selects.Count == 0 || ParenDepth(statement) != 0
                    || ParenDepth(statement.Substring(0, unions[unions.Count - 1])) != 0 || ParenDepth(statement.Substring(0, selects[0])) != 0)
                {
                    continue;
                }
                Dictionary<string, string> aliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (int[] span in ListItems(statement, selects[0] + 6, SelectListEnds))
                {
                    string item = Regex.Replace(statement.Substring(span[0], span[1] - span[0]), @"--[^\n]*|/\*.*?\*/", " ", RegexOptions.Singleline).Trim();
                    Match named = Regex.Match(item, @"(?:\bAS\s+|\s)[`\[]?(\w+)[`\]]?$", RegexOptions.IgnoreCase);
                    Match column = Regex.Match(item, @"^(?:[\w`\[\]]+\.)?[`\[]?(\w+)[`\]]?(?:\s+AS)?\s+[`\[]?(\w+)[`\]]?$", RegexOptions.IgnoreCase);
                    names.Add(named.Success ? named.Groups[1].Value : item.Substring(item.LastIndexOf('.') + 1).Trim('`', '[', ']'));
                    if (column.Success && !aliases.ContainsKey(column.Groups[1].Value))
                    {
                        aliases.Add(column.Groups[1].Value, column.Groups[2].Value);
                    }
                }
                List<int[]> items = ListItems(sql, by + 2, new[] { "LIMIT" });
                for (int k = items.Count - 1; k >= 0; k--)
                {
                    Match m = Regex.Match(sql.Substring(items[k][0], items[k][1] - items[k][0]), @"^(\s*)(?:\w+\.)?(\w+)(\s+(?:ASC|DESC))?\s*$", RegexOptions.IgnoreCase);
                    string alias;
                    if (m.Success && !names.Contains(m.Groups[2].Value) && aliases.TryGetValue(m.Groups[2].Value, out alias))
                    {
                        sql = sql.Substring(0, items[k][0]) + m.Groups[1].Value + alias + m.Groups[3].Value + " " + sql.Substring(items[k][1]);
                    }
                }
            }
            return sql;
        }

        private static int ParenDepth(string sql)
        {
            int depth = 0;
            for (int i = 0; i < sql.Length; i++)
            {
                int end = SkipQuoted(sql, i);
                if (end > i)
                {
                    i = end - 1;
                    continue;
                }
                depth += sql[i] == '(' ? 1 : sql[i] == ')' ? -1 : 0;
            }
            return depth;
        }

        private static readonly HashSet<string> Keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "SELECT", "FROM", "WHERE", "AND", "OR", "NOT", "CASE", "WHEN", "THEN", "ELSE", "END", "AS", "ON", "IN",
            "IS", "NULL", "LIKE", "SET", "VALUES", "BY", "ORDER", "GROUP", "HAVING", "JOIN", "UNION", "DISTINCT",
        };

        private static Dictionary<string, bool> columnIsText;

        /// <summary>
        /// Each column name of the configured database, read once from its catalogue: true when
        /// every column of that name is text, false when one is not.
        /// </summary>
        private static Dictionary<string, bool> ColumnIsText
        {
            get
            {
                if (columnIsText == null)
                {
                    Dictionary<string, bool> columns = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
                    using (DbConnection connection = ConnectionManager.CreateConnection())
                    using (DbCommand cmd = connection.CreateCommand())
                    {
                        connection.Open();
                        cmd.CommandText = @"SELECT COLUMN_NAME, MIN(DATA_TYPE IN ('char', 'varchar', 'tinytext', 'text', 'mediumtext', 'longtext'))
FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = DATABASE() GROUP BY COLUMN_NAME";
                        using (DbDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                columns[reader.GetString(0)] = Convert.ToInt32(reader.GetValue(1)) == 1;
                            }
                        }
                    }
                    columnIsText = columns;
                }
                return columnIsText;
            }
        }

        /// <summary>
        /// Whether the operand is a column that the catalogue knows: as text (true) or not (false).
        /// </summary>
        private static bool? IsTextColumn(string operand)
        {
            bool text;
            string name = operand.Substring(operand.LastIndexOf('.') + 1).Trim('`');
            return ColumnIsText.TryGetValue(name, out text) ? text : (bool?)null;
        }

        /// <summary>
        /// T-SQL joins text with '+'; in MySQL '+' only adds numbers. A chain of operands joined by
        /// '+' in which a string literal stands, or a text column and neither a number nor a column
        /// that is not text, becomes CONCAT(...), at every parenthesis level.
        /// </summary>
        private static string ConcatStrings(string sql)
        {
            // Tokens: text, and whether it is an operand (name, literal, number, call or group) or a string literal.
            List<string> tokens = new List<string>();
            List<int> kinds = new List<int>(); // 0 other, 1 operand, 2 string literal, 3 '+', 4 space
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                int end = SkipQuoted(sql, i);
                if (end > i)
                {
                    tokens.Add(sql.Substring(i, end - i));
                    kinds.Add(c == '\'' ? 2 : c == '`' ? 1 : 0);
                    i = end;
                    continue;
                }
                if ((c == 'N' || c == 'n') && i + 1 < sql.Length && sql[i + 1] == '\'' && (i == 0 || !IsWordChar(sql[i - 1])))
                {
                    end = SkipQuoted(sql, i + 1);
                    tokens.Add(sql.Substring(i, end - i));
                    kinds.Add(2);
                    i = end;
                    continue;
                }
                if (char.IsWhiteSpace(c))
                {
                    end = SkipSpace(sql, i);
                    tokens.Add(sql.Substring(i, end - i));
                    kinds.Add(4);
                    i = end;
                    continue;
                }
                if (c == '(')
                {
                    int close;
                    List<string> args = SplitArguments(sql, i, out close);
                    if (args == null)
                    {
                        tokens.Add(sql.Substring(i));
                        kinds.Add(0);
                        break;
                    }
                    string group = "(" + ConcatStrings(sql.Substring(i + 1, close - i - 1)) + ")";
                    // A call is the name before it and the group together.
                    if (kinds.Count > 0 && kinds[kinds.Count - 1] == 1 && !Keywords.Contains(tokens[tokens.Count - 1]))
                    {
                        // CHAR(n) and NCHAR(n) give text, as a string literal does.
                        string name = tokens[tokens.Count - 1].ToUpperInvariant();
                        kinds[kinds.Count - 1] = name == "CHAR" || name == "NCHAR" ? 2 : 1;
                        tokens[tokens.Count - 1] += group;
                    }
                    else
                    {
                        tokens.Add(group);
                        kinds.Add(1);
                    }
                    i = close + 1;
                    continue;
                }
                if (IsWordChar(c) || c == '.')
                {
                    end = i;
                    while (end < sql.Length && (IsWordChar(sql[end]) || sql[end] == '.' || (sql[end] == '`' && end > i)))
                    {
                        end = sql[end] == '`' ? SkipQuoted(sql, end) : end + 1;
                    }
                    string word = sql.Substring(i, end - i);
                    tokens.Add(word);
                    kinds.Add(Keywords.Contains(word) ? 0 : 1);
                    i = end;
                    continue;
                }
                tokens.Add(c.ToString());
                kinds.Add(c == '+' ? 3 : 0);
                i++;
            }

            StringBuilder sb = new StringBuilder();
            int t = 0;
            while (t < tokens.Count)
            {
                if (kinds[t] == 1 || kinds[t] == 2)
                {
                    // Gather operand ('+' operand)* with the spaces between them.
                    List<string> operands = new List<string> { tokens[t] };
                    bool text = kinds[t] == 2;
                    int next = t + 1;
                    while (true)
                    {
                        int plus = next;
                        while (plus < tokens.Count && kinds[plus] == 4) plus++;
                        if (plus >= tokens.Count || kinds[plus] != 3) break;
                        int operand = plus + 1;
                        while (operand < tokens.Count && kinds[operand] == 4) operand++;
                        if (operand >= tokens.Count || (kinds[operand] != 1 && kinds[operand] != 2)) break;
                        operands.Add(tokens[operand]);
                        text |= kinds[operand] == 2;
                        next = operand + 1;
                    }
                    if (operands.Count > 1 && !text)
                    {
                        List<bool?> columns = operands.Select(o => char.IsDigit(o[0]) ? false : IsTextColumn(o)).ToList();
                        text = columns.Contains(true) && !columns.Contains(false);
                    }
                    if (operands.Count > 1 && text)
                    {
                        sb.Append("CONCAT(").Append(string.Join(", ", operands)).Append(')');
                    }
                    else
                    {
                        for (int k = t; k < next; k++) sb.Append(tokens[k]);
                    }
                    t = next;
                    continue;
                }
                sb.Append(tokens[t]);
                t++;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Writes the translation of the word at start (and of what it governs) and returns where
        /// to go on; returns start when the word stays as it is.
        /// </summary>
        private static int TranslateWord(string sql, string word, int start, int wordEnd, StringBuilder sb, Dictionary<int, string> limits, int depth, bool processBrackets)
        {
            string upper = word.ToUpperInvariant();
            int open = SkipSpace(sql, wordEnd);
            bool call = open < sql.Length && sql[open] == '(';
            switch (upper)
            {
                case "GETDATE":
                case "NEWID":
                case "GETUTCDATE":
                case "SCOPE_IDENTITY":
                    if (call)
                    {
                        int close = SkipSpace(sql, open + 1);
                        if (close < sql.Length && sql[close] == ')')
                        {
                            sb.Append(upper == "GETDATE" ? "NOW()" : upper == "NEWID" ? "UUID()" : upper == "GETUTCDATE" ? "UTC_TIMESTAMP()" : "LAST_INSERT_ID()");
                            return close + 1;
                        }
                    }
                    break;
                case "LEN":
                case "DATALENGTH":
                case "CHARINDEX":
                    if (call)
                    {
                        sb.Append(upper == "LEN" ? "CHAR_LENGTH" : upper == "DATALENGTH" ? "LENGTH" : "LOCATE");
                        return wordEnd;
                    }
                    break;
                case "AS":
                    {
                        // CAST(x AS NVARCHAR(n)) and the like: MySQL casts to CHAR.
                        int type = SkipSpace(sql, wordEnd);
                        int typeEnd = type;
                        while (typeEnd < sql.Length && char.IsLetter(sql[typeEnd])) typeEnd++;
                        string name = sql.Substring(type, typeEnd - type).ToUpperInvariant();
                        int after = SkipSpace(sql, typeEnd);
                        if (name == "BIT" && after < sql.Length && sql[after] == ')')
                        {
                            // CAST(x AS bit): MySQL casts to a whole number.
                            sb.Append(word).Append(" UNSIGNED");
                            return typeEnd;
                        }
                        if ((name == "NVARCHAR" || name == "VARCHAR" || name == "NCHAR") && after < sql.Length && (sql[after] == '(' || sql[after] == ')'))
                        {
                            sb.Append(word).Append(" CHAR");
                            if (sql[after] == '(' && string.Compare(sql, SkipSpace(sql, after + 1), "MAX", 0, 3, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                return sql.IndexOf(')', after) + 1;
                            }
                            return typeEnd;
                        }
                    }
                    break;
                case "FROM":
                    if (depth == 0)
                    {
                        // T-SQL's "UPDATE t SET ... FROM t WHERE ...": the FROM names the updated
                        // table once more, which MySQL does not take.
                        string done = sb.ToString();
                        Match update = Regex.Match(done.Substring(done.LastIndexOf(';') + 1), @"^\s*UPDATE\s+`?(\w+)`?\s+SET\b", RegexOptions.IgnoreCase);
                        int tableStart = SkipSpace(sql, wordEnd), tableEnd = tableStart;
                        while (tableEnd < sql.Length && (IsWordChar(sql[tableEnd]) || sql[tableEnd] == '`' || sql[tableEnd] == '[' || sql[tableEnd] == ']'))
                        {
                            tableEnd++;
                        }
                        int after = SkipSpace(sql, tableEnd);
                        if (update.Success && sql.Substring(tableStart, tableEnd - tableStart).Trim('`', '[', ']').Equals(update.Groups[1].Value, StringComparison.OrdinalIgnoreCase)
                            && (after >= sql.Length || sql[after] == ';' || string.Compare(sql, after, "WHERE", 0, 5, StringComparison.OrdinalIgnoreCase) == 0))
                        {
                            return tableEnd;
                        }
                    }
                    break;
                case "DBO":
                    if (wordEnd < sql.Length && sql[wordEnd] == '.')
                    {
                        return wordEnd + 1;
                    }
                    break;
                case "WITH":
                    {
                        int inner = SkipSpace(sql, open + 1);
                        if (call && string.Compare(sql, inner, "NOLOCK", 0, 6, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            int close = SkipSpace(sql, inner + 6);
                            if (close < sql.Length && sql[close] == ')')
                            {
                                return close + 1;
                            }
                        }
                    }
                    break;
                case "TOP":
                    return TranslateTop(sql, start, wordEnd, sb, limits, depth);
                case "INSERT":
                case "UPDATE":
                case "DELETE":
                    // T-SQL runs "... VALUES (...) INSERT ..." (or "... WHERE k = @k INSERT ...") as two
                    // statements; MySQL needs the ';'.
                    int last = sb.Length - 1;
                    while (last >= 0 && char.IsWhiteSpace(sb[last]))
                    {
                        last--;
                    }
                    if (depth == 0 && last >= 0 && (sb[last] == ')' || (upper == "INSERT" && (IsWordChar(sb[last]) || sb[last] == '\''))))
                    {
                        sb.Insert(last + 1, ';');
                    }
                    if (upper == "DELETE" && DeleteWithoutFrom(sql, wordEnd))
                    {
                        // T-SQL's "DELETE table WHERE ..." is "DELETE FROM table WHERE ..." in MySQL.
                        sb.Append(word).Append(" FROM");
                        return wordEnd;
                    }
                    break;
                case "CONVERT":
                    if (call)
                    {
                        int close;
                        List<string> args = SplitArguments(sql, open, out close);
                        string type = args != null && args.Count >= 2 ? MySqlType(args[0]) : null;
                        if (type != null)
                        {
                            sb.Append("CAST(").Append(TSqlToMySql(args[1], processBrackets).Trim()).Append(" AS ").Append(type).Append(')');
                            return close + 1;
                        }
                    }
                    break;
                case "SUBSTRING":
                    if (call)
                    {
                        // T-SQL counts a start of 0 as the place before the first character, so
                        // SUBSTRING(x, 0, n) gives n - 1 characters; MySQL gives none.
                        int close;
                        List<string> args = SplitArguments(sql, open, out close);
                        if (args != null && args.Count == 3 && args[1].Trim() == "0")
                        {
                            sb.Append("SUBSTRING(").Append(TSqlToMySql(args[0], processBrackets)).Append(", 1, (")
                              .Append(TSqlToMySql(args[2], processBrackets).Trim()).Append(") - 1)");
                            return close + 1;
                        }
                    }
                    break;
                case "ISNULL":
                case "DATEDIFF":
                case "DATEADD":
                    if (call)
                    {
                        int close;
                        List<string> args = SplitArguments(sql, open, out close);
                        if (args == null)
                        {
                            break;
                        }
                        List<string> converted = args.Select(a => TSqlToMySql(a, processBrackets)).ToList();
                        if (upper == "ISNULL" && args.Count == 2)
                        {
                            sb.Append("IFNULL(").Append(string.Join(",", converted)).Append(')');
                            return close + 1;
                        }
                        string unit;
                        if (upper != "ISNULL" && args.Count == 3 && TryDateUnit(args[0], out unit))
                        {
                            sb.Append(upper == "DATEDIFF" ? "TIMESTAMPDIFF(" : "TIMESTAMPADD(").Append(unit).Append(',')
                              .Append(converted[1]).Append(',').Append(converted[2]).Append(')');
                            return close + 1;
                        }
                    }
                    break;
            }
            return start;
        }

        /// <summary>
        /// Drops "TOP n" / "TOP (n)" after SELECT [DISTINCT] and keeps "LIMIT n" for the end of that SELECT.
        /// </summary>
        private static int TranslateTop(string sql, int start, int wordEnd, StringBuilder sb, Dictionary<int, string> limits, int depth)
        {
            string before = sb.ToString().TrimEnd();
            if (!(before.EndsWith("SELECT", StringComparison.OrdinalIgnoreCase) || before.EndsWith("DISTINCT", StringComparison.OrdinalIgnoreCase)))
            {
                return start;
            }
            int pos = SkipSpace(sql, wordEnd);
            bool paren = pos < sql.Length && sql[pos] == '(';
            if (paren)
            {
                pos = SkipSpace(sql, pos + 1);
            }
            int digits = pos;
            while (digits < sql.Length && char.IsDigit(sql[digits]))
            {
                digits++;
            }
            if (digits == pos)
            {
                return start;
            }
            string count = sql.Substring(pos, digits - pos);
            if (paren)
            {
                digits = SkipSpace(sql, digits);
                if (digits >= sql.Length || sql[digits] != ')')
                {
                    return start;
                }
                digits++;
            }
            limits[depth] = count;
            return SkipSpace(sql, digits);
        }

        /// <summary>
        /// Whether the DELETE ending at wordEnd names its table without FROM: "DELETE t WHERE ...",
        /// "DELETE t;" or "DELETE t" at the end.
        /// </summary>
        private static bool DeleteWithoutFrom(string sql, int wordEnd)
        {
            int start = SkipSpace(sql, wordEnd);
            int end = start;
            while (end < sql.Length && (IsWordChar(sql[end]) || sql[end] == '.' || sql[end] == '`' || sql[end] == '[' || sql[end] == ']'))
            {
                end++;
            }
            if (end == start || sql.Substring(start, end - start).Equals("FROM", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            int next = SkipSpace(sql, end);
            return next >= sql.Length || sql[next] == ';' || string.Compare(sql, next, "WHERE", 0, 5, StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// The MySQL CAST type for a T-SQL type name given to CONVERT; null for anything else.
        /// </summary>
        private static string MySqlType(string tsqlType)
        {
            string type = tsqlType.Trim().ToLowerInvariant();
            string size = type.Contains("(") ? type.Substring(type.IndexOf('(')) : string.Empty;
            string name = type.Contains("(") ? type.Substring(0, type.IndexOf('(')).Trim() : type;
            switch (name)
            {
                case "datetime":
                case "datetime2":
                case "smalldatetime": return "DATETIME";
                case "date": return "DATE";
                case "int":
                case "bigint":
                case "smallint":
                case "tinyint": return "SIGNED";
                case "decimal":
                case "numeric": return "DECIMAL" + size;
                case "float":
                case "real": return "DOUBLE";
                case "varchar":
                case "nvarchar":
                case "char":
                case "nchar": return size.Contains("max") ? "CHAR" : "CHAR" + size;
                default: return null;
            }
        }

        /// <summary>
        /// The table (or its alias) that the FROM after position names; null when none follows.
        /// </summary>
        private static string FromTable(string sql, int position)
        {
            int depth = 0;
            for (int i = position; i < sql.Length; i++)
            {
                int end = SkipQuoted(sql, i);
                if (end > i)
                {
                    i = end - 1;
                    continue;
                }
                if (sql[i] == '(') depth++;
                else if (sql[i] == ')') depth--;
                if (depth < 0) return null;
                if (depth == 0 && IsWordStart(sql, i) && string.Compare(sql, i, "FROM", 0, 4, StringComparison.OrdinalIgnoreCase) == 0 && (i + 4 >= sql.Length || !IsWordChar(sql[i + 4])))
                {
                    List<string> words = new List<string>();
                    int j = SkipSpace(sql, i + 4);
                    if (j < sql.Length && sql[j] == '(')
                    {
                        // A derived table: the name is its alias.
                        int close;
                        if (SplitArguments(sql, j, out close) == null) return null;
                        words.Add("(...)");
                        j = close + 1;
                    }
                    while (words.Count < 3)
                    {
                        j = SkipSpace(sql, j);
                        int w = j;
                        while (j < sql.Length && (IsWordChar(sql[j]) || sql[j] == '.' || sql[j] == '`')) j++;
                        if (j == w) break;
                        words.Add(sql.Substring(w, j - w));
                    }
                    if (words.Count == 0) return null;
                    if (words.Count > 1 && words[1].Equals("AS", StringComparison.OrdinalIgnoreCase) && words.Count > 2) return words[2];
                    return words.Count > 1 && !Keywords.Contains(words[1]) && !JoinWords.Contains(words[1]) ? words[1] : words[0];
                }
            }
            return null;
        }

        private static readonly HashSet<string> JoinWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "INNER", "LEFT", "RIGHT", "OUTER", "CROSS", "FULL", "LIMIT", "WITH",
        };

        private static void FlushLimit(StringBuilder sb, Dictionary<int, string> limits, int depth)
        {
            string count;
            if (limits.TryGetValue(depth, out count))
            {
                while (sb.Length > 0 && char.IsWhiteSpace(sb[sb.Length - 1]))
                {
                    sb.Length--;
                }
                sb.Append(" LIMIT ").Append(count);
                limits.Remove(depth);
            }
        }

        private static bool TryDateUnit(string arg, out string unit)
        {
            unit = arg.Trim();
            if (DateUnits.Contains(unit.ToUpperInvariant()))
            {
                unit = unit.ToUpperInvariant();
                return true;
            }
            return DateUnitAliases.TryGetValue(unit, out unit);
        }

        /// <summary>
        /// The top-level arguments of the call whose "(" stands at open; null when it never closes.
        /// </summary>
        private static List<string> SplitArguments(string sql, int open, out int close)
        {
            List<string> args = new List<string>();
            int depth = 0;
            int argStart = open + 1;
            int i = open;
            while (i < sql.Length)
            {
                int end = SkipQuoted(sql, i);
                if (end > i)
                {
                    i = end;
                    continue;
                }
                char c = sql[i];
                if (c == '(')
                {
                    depth++;
                }
                else if (c == ')')
                {
                    depth--;
                    if (depth == 0)
                    {
                        args.Add(sql.Substring(argStart, i - argStart));
                        close = i;
                        return args;
                    }
                }
                else if (c == ',' && depth == 1)
                {
                    args.Add(sql.Substring(argStart, i - argStart));
                    argStart = i + 1;
                }
                i++;
            }
            close = -1;
            return null;
        }

        /// <summary>
        /// Copies the string literal that starts at i and returns its end. In T-SQL a backslash is
        /// an ordinary character, in MySQL it escapes. A literal already escaped for MySQL holds
        /// its backslashes in pairs and stays as it is; in any other every backslash is doubled.
        /// </summary>
        private static int CopyLiteral(string sql, int i, StringBuilder sb)
        {
            int end = SkipQuoted(sql, i);
            bool single = false;
            for (int j = i; j < end; j++)
            {
                if (sql[j] == '\\')
                {
                    single |= j + 1 >= end || sql[j + 1] != '\\';
                    j++;
                }
            }
            for (int j = i; j < end; j++)
            {
                sb.Append(sql[j]);
                if (single && sql[j] == '\\')
                {
                    sb.Append('\\');
                }
            }
            return end;
        }

        /// <summary>
        /// The end of the string literal, quoted name or comment that starts at i; i when none starts there.
        /// </summary>
        private static int SkipQuoted(string sql, int i)
        {
            char c = sql[i];
            if (c == '\'' || c == '`' || c == '"')
            {
                int j = i + 1;
                while (j < sql.Length)
                {
                    if (c != '`' && sql[j] == '\\')
                    {
                        // A backslash pair is one backslash in MySQL; a single one stands for itself (T-SQL).
                        j += j + 1 < sql.Length && sql[j + 1] == '\\' ? 2 : 1;
                        continue;
                    }
                    if (sql[j] == c)
                    {
                        if (j + 1 < sql.Length && sql[j + 1] == c)
                        {
                            j += 2;
                            continue;
                        }
                        return j + 1;
                    }
                    j++;
                }
                return sql.Length;
            }
            if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
            {
                int eol = sql.IndexOf('\n', i);
                return eol < 0 ? sql.Length : eol;
            }
            if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
            {
                int close = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                return close < 0 ? sql.Length : close + 2;
            }
            return i;
        }

        private static int SkipSpace(string sql, int i)
        {
            while (i < sql.Length && char.IsWhiteSpace(sql[i]))
            {
                i++;
            }
            return i;
        }

        private static bool IsWordChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '$';
        }

        private static bool IsWordStart(string sql, int i)
        {
            return (char.IsLetter(sql[i]) || sql[i] == '_') && (i == 0 || !(IsWordChar(sql[i - 1]) || sql[i - 1] == '.'));
        }
    }
}
