/*
 * Holds the stream names of a product line, one per phase letter: V, L, W, S and M. The
 * constructor splits the text at the keys V=, L=, W=, S= and M=, and SetValue stores each piece in
 * the field its first letter names, after NameHelper notes and converts it, and records the letter
 * in AddedPropertyList.
 */
using Common;
using System.Collections.Generic;

namespace P2Objects
{
    public class Product : PropertyItem
    {
        public string V { get; set; }
        public string L { get; set; }
        public string W { get; set; }
        public string S { get; set; }
        public string M { get; set; }

        protected void SetValue(string strPair)
        {
            // The whole pair, stream name included, is upper-cased first, so names reach
            // NameHelper in upper case.
            strPair = strPair.ToUpper();
            // Only the first letter picks the field; a piece starting with none of V, L, W, S, M
            // is ignored.
            if (strPair.ToUpper().StartsWith("V"))
            {
                string v = ParseUtilty.GetStringValue(strPair).Trim();
                NameHelper.NotesName(v, true);
                V = NameHelper.ConvertName(v, true);
                AddedPropertyList.Add("V");
            }
            else if (strPair.ToUpper().StartsWith("L"))
            {
                string l = ParseUtilty.GetStringValue(strPair).Trim();
                NameHelper.NotesName(l, true);
                L = NameHelper.ConvertName(l, true);
                AddedPropertyList.Add("L");
            }
            else if (strPair.ToUpper().StartsWith("W"))
            {
                string w = ParseUtilty.GetStringValue(strPair).Trim();
                NameHelper.NotesName(w, true);
                W = NameHelper.ConvertName(w, true);
                AddedPropertyList.Add("W");
            }
            else if (strPair.ToUpper().StartsWith("S"))
            {
                string s = ParseUtilty.GetStringValue(strPair).Trim();
                NameHelper.NotesName(s, true);
                S = NameHelper.ConvertName(s, true);
                AddedPropertyList.Add("S");
            }
            else if (strPair.ToUpper().StartsWith("M"))
            {
                string m = ParseUtilty.GetStringValue(strPair).Trim();
                NameHelper.NotesName(m, true);
                M = NameHelper.ConvertName(m, true);
                AddedPropertyList.Add("M");
            }
        }
        public Product(string sSource)
        {
            List<string> keys = new List<string>();
            keys.Add("V=");
            keys.Add("L=");
            keys.Add("W=");
            keys.Add("S=");
            keys.Add("M=");

            // A product with both V and L sets two fields and records two letters, which makes
            // IsMultiplePRODUCT true on the owning unit.
            List<PropertyPair> list = ParseUtilty.GetPropertySplit(keys, sSource);
            foreach (PropertyPair pair in list)
            {
                SetValue(pair.Content);
            }
        }
    }
}
