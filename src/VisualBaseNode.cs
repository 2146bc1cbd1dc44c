/*
 * Tree node whose conversion result and message are pushed down to every descendant whenever they
 * are set. Setting _ConvertResult stores the value, raises PropertyChanged for that property name
 * and then recurses through the children. Message propagates the same way but raises no event. New
 * nodes start as CR_IGNORED.
 */
using System.ComponentModel;

namespace P2Objects
{
    public class VisualBaseNode : P2BaseObject, INotifyPropertyChanged
    {
        public enum ConvertResult { CR_PASSED, CR_PARTIGNORED, CR_IGNORED };

        private ConvertResult m_ConvertResult;

        public ConvertResult _ConvertResult
        {
            get { return m_ConvertResult; }

            set 
            {
                SetOwnConvertResult(value);
                SetChildrenResult(value);
            }
        }

        private void SetChildrenResult(ConvertResult cr)
        {
            // The cast throws if a child is not a VisualBaseNode. Because the child's setter
            // already recurses, the extra call sets grandchildren again and raises their events
            // more than once.
            foreach (VisualBaseNode child in this.Children)
            {
                child._ConvertResult = cr;
                child.SetChildrenResult(cr);
            }
        }

        public void SetOwnConvertResult(ConvertResult cr)
        {
            m_ConvertResult = cr;

            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("_ConvertResult"));
            }
        }

        private string m_Message;
        public string Message
        {
            get { return m_Message; }

            set
            {
                m_Message = value;
                SetChildrenMessage(m_Message);
            }
        }

        public VisualBaseNode()
        {
            this._ConvertResult = ConvertResult.CR_IGNORED;
        }

        private void SetChildrenMessage(string msg)
        {
            foreach (VisualBaseNode child in this.Children)
            {
                child.Message = msg;
                child.SetChildrenMessage(msg);
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
