using FileWrangler.Engine.RenameRules.Rules.Interface;

namespace FileWrangler.Engine.RenameRules.Events
{
    /// <summary>
    /// Event arguments for changes to the rule or rule set.
    /// </summary>
    public class RenamingRuleChangeEventArgs
    {
        /// <summary>
        /// All fields are set only by the constructors, so one instance is fixed for the whole
        /// event.
        /// </summary>
        private readonly RenamingRuleChangeAction _changeAction;
        private readonly IRenamingRuleContainer _ruleContainer;
        private readonly IRenamingRuleElement _ruleElement;
        private readonly string _propertyName;

        /// <summary>
        /// Initializes a new instance of the <see cref="RenamingRuleChangeEventArgs"/> class.
        /// </summary>
        /// <param name="changeAction">Action that resulted in the event</param>
        /// <param name="ruleContainer">Container associated with the event</param>
        /// <param name="ruleElement">Rule if associated with the event.</param>
        public RenamingRuleChangeEventArgs(RenamingRuleChangeAction changeAction, IRenamingRuleContainer ruleContainer, IRenamingRuleElement ruleElement)
        {
            // This constructor leaves _propertyName null, which suits actions other than
            // RuleChanged.
            _changeAction = changeAction;
            _ruleContainer = ruleContainer;
            _ruleElement = ruleElement;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenamingRuleChangeEventArgs"/> class.
        /// </summary>
        /// <param name="changeAction">Action that resulted in the event</param>
        /// <param name="ruleContainer">Container associated with the event</param>
        /// <param name="ruleElement">The rule if associated with the event.</param>
        /// <param name="propertyName">Name of the property if applicable or null if changeAction is not RuleChanged.</param>
        public RenamingRuleChangeEventArgs(RenamingRuleChangeAction changeAction, IRenamingRuleContainer ruleContainer, IRenamingRuleElement ruleElement, string propertyName)
        {
            _changeAction = changeAction;
            _ruleContainer = ruleContainer;
            _ruleElement = ruleElement;
            _propertyName = propertyName;
        }

        /// <summary>
        /// Gets action that resulted in the event.
        /// </summary>
        public RenamingRuleChangeAction Action
        {
            get { return _changeAction; }
        }

        /// <summary>
        /// Gets the rule if associated with the event or null.
        /// </summary>
        public IRenamingRuleElement Item
        {
            // This is null when the event concerns the container and not a single rule.
            get { return _ruleElement; }
        }

        /// <summary>
        /// Gets the container associated with the event.
        /// </summary>
        public IRenamingRuleContainer Container
        {
            get { return _ruleContainer; }
        }

        /// <summary>
        /// Gets name of the property if applicable or null if action was not RuleChanged.
        /// </summary>
        public string PropertyName
        {
            // This is null unless the four-argument constructor was given a name.
            get { return _propertyName; }
        }
    }
}
