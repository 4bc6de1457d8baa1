/*
 * Describes where a rule inserts text: at the front, at the end, or in place of everything, with
 * an offset for the first two. It belongs to an owning rule element. It refreshes that element
 * when the action changes and reports each value change through the element's root. It also builds
 * the readable prefix and suffix around a rule's description.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using FileWrangler.Engine.RenameRules.Helper;
using FileWrangler.Engine.RenameRules.Rules.Interface;
using WelmeLio.Core.Common;

namespace FileWrangler.Engine.RenameRules.Rules.Operation.Shared
{
    public class AddTextAction : NotificationObject, IRenamingRuleElement
    {
        /// <summary>
        /// Replace ignores the offset; AddFront counts it from the front and AddEnd from the end.
        /// </summary>
        public enum Action
        {
            AddFront,
            AddEnd,
            Replace
        }

        private readonly IRenamingRuleElement _ruleElement;

        private Action _actTextAction;
        private int _nOffset;

        /// <summary>
        /// A detached action, made by the XmlSerializer to read a rule's Position.
        /// </summary>
        private AddTextAction()
        {
        }

        internal AddTextAction(IRenamingRuleElement ruleElement)
        {
            // The owning element receives refresh and change notifications; it is null only in a
            // detached action.
            _ruleElement = ruleElement;
        }

        /// <summary>
        /// Copies the fields directly, bypassing the setters, so cloning raises no change
        /// notifications.
        /// </summary>
        internal AddTextAction(IRenamingRuleElement ruleElement, AddTextAction ataClone) 
        {
            _ruleElement = ruleElement;

            _actTextAction = ataClone.TextAction;
            _nOffset = ataClone.Offset;
        }

        public Action TextAction
        {
            get { return _actTextAction; }
            set
            {
                // Only a real change re-announces CanUseOffset and asks the owner to recheck
                // whether it can run; a detached action has no owner to ask.
                if (this.SetAndNotifyChanging(ref _actTextAction, value, "TextAction", NotifyChange, NotifyChanged))
                {
                    RaisePropertyChanged("CanUseOffset");
                    _ruleElement?.RefreshExecutable();
                }
            }
        }

        public int Offset
        {
            get { return _nOffset; }
            set
            {
                // Negative offsets are stored as 0.
                value = Math.Max(0, value);
                this.SetAndNotifyChanging(ref _nOffset, value, "Offset", NotifyChange, NotifyChanged);
            }
        }

        /// <summary>
        /// Takes the placement and offset of another action (the rules' Position setters).
        /// </summary>
        internal void CopyFrom(AddTextAction ataSource)
        {
            TextAction = ataSource.TextAction;
            Offset = ataSource.Offset;
        }

        public bool CanUseOffset
        {
            get { return _actTextAction != Action.Replace; }
        }

        [XmlIgnore]
        IRenamingRuleElement IRenamingRuleElement.Parent
        {
            get { return _ruleElement; }
        }

        void IRenamingRuleElement.RefreshExecutable()
        {
            _ruleElement.RefreshExecutable();
        }

        /// <summary>
        /// AddFront or AddEnd starts with "Add " at offset 0 and with "Insert " at offset 3.
        /// </summary>
        public void CompileDescriptionPrefix(StringBuilder sbTarget)
        {
            switch (_actTextAction)
            {
                case Action.AddFront:
                case Action.AddEnd:
                    if (_nOffset > 0)
                        sbTarget.Append("Insert ");
                    else
                        sbTarget.Append("Add ");
                    break;
                case Action.Replace:
                    sbTarget.Append("Replace all text with ");
                    break;
            }
        }

        /// <summary>
        /// Together with the prefix, AddEnd with offset 3 reads "Insert ..., 3 letters from End"
        /// and offset 1 reads "1 letter from End". Offset 0 reads "Add ..., to End", and Replace
        /// adds no suffix.
        /// </summary>
        public void CompileDescriptionSuffix(StringBuilder sbTarget)
        {
            if (_actTextAction == Action.Replace)
                return;

            sbTarget.Append(", ");

            // only for add front/end
            if (_nOffset > 0)
            {
                sbTarget.Append(_nOffset);
                sbTarget.Append(" letter");
                sbTarget.Append(_nOffset > 1 ? "s" : string.Empty);
                sbTarget.Append(" from ");
            }
            else
            {
                sbTarget.Append("to ");
            }

            switch (_actTextAction)
            {
                case Action.AddFront:
                    sbTarget.Append("Front");
                    break;
                case Action.AddEnd:
                    sbTarget.Append("End");
                    break;
            }
        }

        /// <summary>
        /// Passes the property name and the old value to the owner's root element, when one exists.
        /// </summary>
        protected void NotifyChange(string propertyName, object oldValue)
        {
            IRenamingRuleRoot rootElement = _ruleElement.GetRootElement();
            if (rootElement != null)
                rootElement.OnValueChanging(this, propertyName, oldValue);
        }

        /// <summary>
        /// Reports the finished change to the root element, passing only the property name.
        /// </summary>
        protected void NotifyChanged(string propertyName, object newValue)
        {
            IRenamingRuleRoot rootElement = _ruleElement.GetRootElement();
            if (rootElement != null)
                rootElement.OnValueChanged(this, propertyName);
        }
    }
}
