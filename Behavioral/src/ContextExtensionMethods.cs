/*
 * Keeps per-thread context values that test steps store and read through extension methods on
 * marker interfaces. Values are keyed either by type alone or by a type and name pair. Each thread
 * gets its own two dictionaries, created lazily on first access. Setters overwrite any earlier
 * value under the same key and return their receiver for chaining, while getters return the type's
 * default when nothing is stored. The internal Type-based overloads share the anonymous dictionary
 * with the generic ones, and ClearContext empties both dictionaries for the calling thread.
 */
using System;
using System.Collections.Generic;
using Behavioral.Private;

namespace Behavioral
{
    public static class ContextExtensionMethods
    {
        /// <summary>
        /// A ThreadStatic field starts null on every thread, so the property creates the dictionary
        /// on first use in each thread instead of relying on an initializer.
        /// </summary>
        [ThreadStatic] private static IDictionary<Type, object> anonymousContextDictionary;
        private static IDictionary<Type, object> AnonymousContextDictionary
        {
            get
            {
                if (anonymousContextDictionary == null)
                    anonymousContextDictionary = new Dictionary<Type, object>();

                return anonymousContextDictionary;
            }
        }

        /// <summary>
        /// The key pairs the type with the name, so SetContext&lt;int&gt;("id", 5) and
        /// SetContext&lt;string&gt;("id", "x") are stored as two separate entries.
        /// </summary>
        [ThreadStatic] private static IDictionary<KeyValuePair<Type, string>, object> namedContextDictionary;
        private static IDictionary<KeyValuePair<Type, string>, object> NamedContextDictionary
        {
            get
            {
                if (namedContextDictionary == null)
                    namedContextDictionary = new Dictionary<KeyValuePair<Type, string>, object>();

                return namedContextDictionary;
            }
        }

        public static IContextSetter SetContext<TContext>(this IContextSetter contextSetter, TContext contextValue)
        {
            // The key is the static type argument, not the value's runtime type. A value set
            // through SetContext<object> is not found by GetContext<string>.
            AnonymousContextDictionary[typeof (TContext)] = contextValue;

            return contextSetter;
        }

        public static IContextSetter SetContext<TContext>(this IContextSetter contextSetter, string name, TContext contextValue)
        {
            NamedContextDictionary[new KeyValuePair<Type, string>(typeof (TContext), name)] = contextValue;

            return contextSetter;
        }

        public static TContext GetContext<TContext>(this IContextGetter contextGetter)
        {
            // An absent key yields default(TContext), for example 0 for int, so a missing value
            // looks the same as a stored default.
            var result = default(TContext);
            if (AnonymousContextDictionary.ContainsKey(typeof (TContext)))
                result = (TContext) AnonymousContextDictionary[typeof (TContext)];

            return result;
        }

        public static TContext GetContext<TContext>(this IContextGetter contextGetter, string name)
        {
            var result = default(TContext);
            var key = new KeyValuePair<Type, string>(typeof (TContext), name);
            if (NamedContextDictionary.ContainsKey(key))
                result = (TContext) NamedContextDictionary[key];

            return result;
        }

        /// <summary>
        /// Non-generic lookup for callers that know the context type only at runtime. It returns
        /// null when no value is stored.
        /// </summary>
        internal static object GetContext(this IContextGetterInternal contextGetter, Type contextType)
        {
            object result = null;
            if (AnonymousContextDictionary.ContainsKey(contextType))
                result = AnonymousContextDictionary[contextType];

            return result;
        }

        internal static IContextSetterInternal SetContext(this IContextSetterInternal contextSetter, Type contextType, object contextValue)
        {
            AnonymousContextDictionary[contextType] = contextValue;

            return contextSetter;
        }

        internal static void ClearContext(this IContextClearerInternal contextClearer)
        {
            AnonymousContextDictionary.Clear();
            NamedContextDictionary.Clear();
        }
    }
}
