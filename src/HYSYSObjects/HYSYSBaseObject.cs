using Common;
using System.Collections.Generic;

namespace HYSYSObjects
{
    /// <summary>
    /// Base of every object the conversion produces: its identifier, the notes written while it
    /// was converted, and the defines that were moved away from their units.
    /// </summary>
    public class HYSYSBaseObject : BaseObject
    {
        /// <summary>
        /// The global defines (those reading objects outside their unit) by the UID of the unit
        /// they belong to, each kept as the define text; to be cleared at the start of each
        /// conversion.
        /// </summary>
        public static Dictionary<string, List<string>> g_mapDefine { get; set; } = new Dictionary<string, List<string>>();

        public string UID { get; set; }

        /// <summary>
        /// The notes of the conversion. A stream is given its one note as text, which becomes a
        /// list of that one note.
        /// </summary>
        public ConvertNoteList ConvertNotes { get; set; }

        public HYSYSBaseObject()
        {
            ConvertNotes = new ConvertNoteList();
        }
    }

    /// <summary>
    /// The list of conversion notes of an object; a single text converts to a list of one note.
    /// </summary>
    public class ConvertNoteList : List<string>
    {
        public static implicit operator ConvertNoteList(string note)
        {
            ConvertNoteList notes = new ConvertNoteList();
            if (note != null)
            {
                notes.Add(note);
            }
            return notes;
        }
    }
}
