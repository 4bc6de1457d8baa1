using System;
using System.Collections.Generic;

namespace FileWrangler.Engine.RenameRules.Shared
{
    /// <summary>
    /// This class holds cross-file context values for a rule processor
    /// </summary>
    public class ContextDataStore
    {
        // Define the filters filter holcing local processor values
        private readonly Dictionary<object, Dictionary<string, Object>> _dictStore = new Dictionary<object, Dictionary<string, object>>();

        /// <summary>
        /// Set a processor instance value
        /// </summary>
        public TValue SetValue<TProc, TValue>(TProc processor, string valueName, Func<TValue> funcCreate)
        {
            // Values are keyed first by processor instance, then by name, so two processors never
            // share a value even when they use the same name.
            TValue valueItem = default(TValue);

            // Try and get the array
            if (!_dictStore.TryGetValue(processor, out Dictionary<string, Object> dictValues))
            {
                // Need to create this
                dictValues = new Dictionary<string, object>();
                // Add to store
                _dictStore.Add(processor, dictValues);
            }

            // Create the new value
            valueItem = funcCreate();

            // Set this value
            dictValues[valueName] = valueItem;

            return valueItem;
        }


        /// <summary>
        /// Set a processor instance value
        /// </summary>
        public TValue SetValue<TProc, TValue>(TProc processor, string valueName, TValue value)
        {
            // Try and get the array
            if (!_dictStore.TryGetValue(processor, out Dictionary<string, Object> dictValues))
            {
                // Need to create this
                dictValues = new Dictionary<string, object>();
                // Add to store
                _dictStore.Add(processor, dictValues);
            }

            // Create this
            dictValues[valueName] = value;

            return value;
        }


        /// <summary>
        /// Get a filter value
        /// </summary>
        public TValue GetValue<TProc, TValue>(TProc processor, string valueName)
        {
            // If nothing is stored, or the stored object is not a TValue, the caller gets
            // default(TValue), for example 0 for an int.
            TValue valueItem = default(TValue);

            // Try and get the array
            if (!_dictStore.TryGetValue(processor, out Dictionary<string, Object> dictValues))
            {
                // Need to create this
                dictValues = new Dictionary<string, object>();
                // Add to store
                _dictStore.Add(processor, dictValues);
            }

            // Try to get a processor value
            if (dictValues.TryGetValue(valueName, out Object objValue) &&
                objValue is TValue tValue)
            {
                valueItem = tValue;
            }

            return valueItem;
        }

        /// <summary>
        /// Get a filter value
        /// </summary>
        public TValue GetValue<TProc, TValue>(TProc processor, string valueName, Func<TValue> funcCreate)
            where TValue : class
        {
            TValue valueItem = default(TValue);

            // Try and get the array
            if (!_dictStore.TryGetValue(processor, out Dictionary<string, Object> dictValues))
            {
                // Need to create this
                dictValues = new Dictionary<string, object>();
                // Add to store
                _dictStore.Add(processor, dictValues);
            }

            // Try to get a processor value
            if (dictValues.TryGetValue(valueName, out Object objValue))
            {
                // A stored object of the wrong type becomes null here and is then replaced by a
                // freshly created value.
                valueItem = objValue as TValue;
            }

            // Check for existence
            if (valueItem == null)
            {
                // Need to create a new value
                valueItem = funcCreate();

                // Now store this
                dictValues[valueName] = valueItem;
            }

            return valueItem;
        }


        /// <summary>
        /// Clear the filter data
        /// </summary>
        public void Clear()
        {
            // This drops the values of every processor at once, not just one.
            _dictStore.Clear();
        }
    }
}
