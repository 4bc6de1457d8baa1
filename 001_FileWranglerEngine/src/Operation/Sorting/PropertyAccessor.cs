/*
 * Reads a value from an object of type T through a dotted property path such as "Physical.Size".
 * The constructor splits the path, looks up each segment on the type returned by the previous one,
 * and compiles a getter for it with Reflection.Emit; GetValue then chains those getters. Accessors
 * compare with each other by name, ordinally.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace FileWrangler.Engine.Operation.Sorting
{
    public class PropertyAccessor<T> : IComparable<PropertyAccessor<T>>
    {
        private readonly string _strName;
        private string _strDescription;

        /// <summary>
        /// Two parallel arrays with one slot per path segment; both stay null for the "*" path.
        /// </summary>
        private PropertyInfo[] _propertyInfos;
        private GetPropertyDelegate[] _compiledAccessors;

        internal PropertyAccessor(string strName, string strDescription)
        {
            _strName = strName;
            _strDescription = strDescription;

            if (_strName != null)
            {
                this.ResolveProperty(_strName);
            }
        }

        public string Name { get { return _strName; } }
        public string Description { get { if (string.IsNullOrEmpty(_strDescription)) return _strName; return _strDescription; } internal set { _strDescription = value; } }

        public int CompareTo(PropertyAccessor<T> other)
        {
            return string.CompareOrdinal(_strName, other._strName);
        }

        /// <summary>
        /// Walks the path one getter at a time, feeding each result into the next getter; a null
        /// along the path gives null. The final value must implement IComparable, or the cast throws.
        /// </summary>
        internal IComparable GetValue(T tSource)
        {
            object o = tSource;
            for (int index = 0; o != null && index < _propertyInfos.Length; index++)
            {
                o = _compiledAccessors[index](o);
            }

            return (IComparable)o;
        }

        private void ResolveProperty(string strName)
        {
            // The "*" path, which ColumnMapper uses for Random, resolves to nothing.
            if (strName == "*") return;

            string[] propertyPath = strName.Split('.');
            int index = 0;

            Type tEntity = typeof(T);
            _propertyInfos = new PropertyInfo[propertyPath.Length];
            _compiledAccessors = new GetPropertyDelegate[propertyPath.Length];
            for (; index < propertyPath.Length; index++)
            {
                // Type.GetProperty(string) finds public properties only. For "Physical.Size" on
                // RenameFile it finds Physical, then Size on PhysicalFile.
                _propertyInfos[index] = tEntity.GetProperty(propertyPath[index]);
                _compiledAccessors[index] = CreateGetMethod(_propertyInfos[index]);
                // The next segment is looked up on this property's declared type, not on the
                // runtime type of the value.
                tEntity = _propertyInfos[index].PropertyType;
            }
        }

        private static SetPropertyDelegate CreateSetMethod(PropertyInfo propertyInfo)
        {
            /*
             * If there's no setter return null
             */
            MethodInfo setMethod = propertyInfo.GetSetMethod();
            if (setMethod == null)
                return null;

            /*
             * Create the dynamic method
             */
            Type[] arguments = new Type[2];
            arguments[0] = arguments[1] = typeof(object);

            DynamicMethod setter = new DynamicMethod(
              String.Concat("_Set", propertyInfo.Name, "_"),
              typeof(void), arguments, propertyInfo.DeclaringType);
            // The emitted body casts the target to the declaring type, casts or unboxes the value
            // to the property type, and calls the setter.
            ILGenerator generator = setter.GetILGenerator();
            generator.Emit(OpCodes.Ldarg_0);
            generator.Emit(OpCodes.Castclass, propertyInfo.DeclaringType);
            generator.Emit(OpCodes.Ldarg_1);

            // Reference types are cast, and value types are unboxed from the object argument.
            if (propertyInfo.PropertyType.IsClass)
                generator.Emit(OpCodes.Castclass, propertyInfo.PropertyType);
            else
                generator.Emit(OpCodes.Unbox_Any, propertyInfo.PropertyType);

            generator.EmitCall(OpCodes.Callvirt, setMethod, null);
            generator.Emit(OpCodes.Ret);

            /*
             * Create the delegate and return it
             */
            return (SetPropertyDelegate)setter.CreateDelegate(typeof(SetPropertyDelegate));
        }
        private static GetPropertyDelegate CreateGetMethod(PropertyInfo propertyInfo)
        {
            /*
             * If there's no getter return null
             */
            MethodInfo getMethod = propertyInfo.GetGetMethod();
            if (getMethod == null)
                return null;

            /*
             * Create the dynamic method
             */
            Type[] arguments = new Type[1];
            arguments[0] = typeof(object);

            // Passing the declaring type as the owner lets the method reach that type's non-public
            // members.
            DynamicMethod getter = new DynamicMethod(
              String.Concat("_Get", propertyInfo.Name, "_"),
              typeof(object), arguments, propertyInfo.DeclaringType);
            ILGenerator generator = getter.GetILGenerator();
            generator.DeclareLocal(typeof(object));
            generator.Emit(OpCodes.Ldarg_0);
            generator.Emit(OpCodes.Castclass, propertyInfo.DeclaringType);
            generator.EmitCall(OpCodes.Callvirt, getMethod, null);

            // Value types, Nullable<T> included, are boxed so the delegate can return object.
            // Boxing a Nullable with no value gives null, so a directory's null Size reads as
            // null.
            if (!propertyInfo.PropertyType.IsClass)
                generator.Emit(OpCodes.Box, propertyInfo.PropertyType);

            generator.Emit(OpCodes.Ret);

            /*
             * Create the delegate and return it
             */
            return (GetPropertyDelegate)getter.CreateDelegate(typeof(GetPropertyDelegate));
        }

        /// <summary>
        /// The signature of the compiled getters: the target comes in as object and the property
        /// value goes out as object.
        /// </summary>
        public delegate object GetPropertyDelegate(object target);

        public delegate void SetPropertyDelegate(object target, object value);
    }
}
