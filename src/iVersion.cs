/*
 * Parses version strings of the form "<category> V<major>.<minor>[.<build>[.<revision>]]" into a
 * category and four integer tokens, and compares them. Equality needs the same category and
 * identical tokens. Ordering compares tokens only within one category and treats Default, the
 * empty version, as lower than any other. VersionHelper uses these operators to match hardware
 * versions and to pick newer firmware.
 */
using System;
using System.Text.RegularExpressions;

namespace App.Updater
{
    public class iVersion
    {
        /// <summary>
        /// Default has an empty category and a zero-length token array, so any text that fails to
        /// parse compares equal to it.
        /// </summary>
        public static iVersion Default = new iVersion("");

        private string _Text = string.Empty;
        public string Text
        {
            get { return _Text; }
            set 
            { 
                _Text = value;
            
                // Resetting first means empty or non-matching text leaves an empty category and no
                // tokens, instead of the previous values.
                _category = "";
                _token = new int[0];

                if (string.IsNullOrEmpty(value)) return;

                // For example, "CTRL V1.2.3" gives category "CTRL" and tokens [1,2,3,0], and
                // "v2.0" gives an empty category and [2,0,0,0]. Text after the last matched number
                // is ignored.
                Match match = Regex.Match(_Text, @"(?<1>^\S*)\s*V(?<2>\d+)\.(?<3>\d+)(\.(?<4>\d+))?(\.(?<5>\d+))?", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture);
                if (match.Success)
                {
                    _category = match.Groups[1].Value;
                    _token = new int[4];
                    for (int i = 0; i < _token.Length; i++)
                    {
                        // With ExplicitCapture there are six groups, so all four positions are
                        // tried. An absent optional part yields an empty value that fails the
                        // integer check, leaving 0 there.
                        if (i < match.Groups.Count - 2 && XmasCE.Conversion.TextConverter.IsInteger(match.Groups[i + 2].Value))
                        {
                            _token[i] = int.Parse(match.Groups[i + 2].Value);
                        }
                    }
                }
            }
        }

        private string _category = string.Empty;
        public string Category
        {
            get { return _category; }
            private set { _category = value; }
        }

        private int[] _token = null;
        public int[] Token
        {
            get { return _token; }
        }

        /// <summary>
        /// Major, Minor, Build and Revision return -1 when there is no token at that position, as
        /// for unparsed text; parsed text always has four tokens.
        /// </summary>
        public int Major
        {
            get
            {
                if(_token != null && _token.Length > 0)
                {
                    return _token[0];
                }
                return -1;
            }
        }

        public int Minor
        {
            get
            {
                if(_token != null && _token.Length > 1)
                {
                    return _token[1];
                }
                return -1;
            }
        }

        public int Build
        {
            get
            {
                if(_token != null && _token.Length > 2)
                {
                    return _token[2];
                }
                return -1;
            }
        }

        public int Revision
        {
            get
            {
                if(_token != null && _token.Length > 3)
                {
                    return _token[3];
                }
                return -1;
            }
        }

        public iVersion()
        {
            Text = string.Empty;
        }

        public iVersion(string text)
        {
            Text = text;
        }

        /// <summary>
        /// Text stays empty here, so ToString gives "N/A" however many tokens are passed.
        /// </summary>
        public iVersion(string category, int[] token)
        {
            Category = category;
            _token = token;
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(_Text) ? "N/A" : Text;
        }

        public override int GetHashCode()
        {
            // Equal versions always share a category, so hashing only the category is consistent
            // with equality.
            return Category.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Defers to ==, so a null or non-iVersion argument compares unequal to a non-null
            // instance.
            return this == obj as iVersion;
        }

        public iVersion Clone()
        {
            return (iVersion)this.MemberwiseClone();
        }

        public static bool operator == (iVersion v1, iVersion v2)
        {
            // Two nulls are equal, and exactly one null is unequal.
            if (object.Equals(v1, null) || object.Equals(v2, null))
            {
                return object.Equals(v1, v2);
            }

            // Token counts must match; parsed versions always have four, so "V1.2" equals
            // "V1.2.0".
            if (v1.Category == v2.Category
                 && v1.Token.Length == v2.Token.Length)
            {
                for (int i = 0; i < v1.Token.Length; i++)
                {
                    if (v1.Token[i] != v2.Token[i])
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        public static bool operator != (iVersion v1, iVersion v2)
        {
            if (object.Equals(v1, null) || object.Equals(v2, null))
            {
                return !object.Equals(v1, v2);
            }

            if (v1.Category == v2.Category
                 && v1.Token.Length == v2.Token.Length)
            {
                for (int i = 0; i < v1.Token.Length; i++)
                {
                    if (v1.Token[i] != v2.Token[i])
                    {
                        return true;
                    }
                }
            }
            else
            {
                return true;
            }

            return false;
        }

        public static bool operator >(iVersion v1, iVersion v2)
        {
            if (object.Equals(v1, null) || object.Equals(v2, null))
            {
                return false;
            }

            // Default handling comes first: any version that is not Default is greater than
            // Default, whatever its category.
            if (v2 == Default && v1 == Default) return false;
            else if (v2 == Default && v1 != Default) return true;
            else if (v2 != Default && v1 == Default) return false;

            // Versions of different categories are neither greater nor less; both operators return
            // false, so "A V2.0" > "B V1.0" is false.
            if(v1.Category == v2.Category)
            {
                int length = Math.Min(v1.Token.Length, v2.Token.Length);

                // Tokens are compared left to right and the first difference decides. V1.3.0 >
                // V1.2.9 is true at the minor token, and equal tokens give false.
                for (int i = 0; i < length; i++)
                {
                    if (v1.Token[i] > v2.Token[i])
                    {
                        return true;
                    }
                    else if (v1.Token[i] == v2.Token[i])
                    { 
                    }
                    else
                    {
                        break;
                    }
                }
            }

            return false;
        }

        public static bool operator <(iVersion v1, iVersion v2)
        {
            if (object.Equals(v1, null) || object.Equals(v2, null))
            {
                return false;
            }

            // Mirror of the Default rules in >: Default is less than every other version, and two
            // Defaults are not less than each other.
            if (v2 == Default && v1 == Default) return false;
            else if (v2 == Default && v1 != Default) return false;
            else if (v2 != Default && v1 == Default) return true;

            if (v1.Category == v2.Category)
            {
                int length = Math.Min(v1.Token.Length, v2.Token.Length);

                for (int i = 0; i < length; i++)
                {
                    if (v1.Token[i] < v2.Token[i])
                    {
                        return true;
                    }
                    else if (v1.Token[i] == v2.Token[i])
                    {
                    }
                    else
                    {
                        break;
                    }
                }
            }

            return false;
        }
    }
}
