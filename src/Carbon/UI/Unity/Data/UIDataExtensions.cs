/*
 * Resolves binding paths against UIData, reading the path as a list of name arrays concatenated in
 * order. EvaluateType follows [DataBindable] field types statically and keeps a stack so the
 * parent path steps back to the previous type. EvaluatePath follows live UIDataRef objects through
 * GetProperty and Parent.
 */
namespace Carbon.UI.Unity
{
    using Carbon.Core;
    using Carbon.Core.Collections;

    using System;
    using System.Collections.Generic;
    using System.Reflection;

    public static class UIDataExtensions
    {
        private const int kStackCapacity = 10;

        /// <summary>
        /// A shared stack, emptied at the end of every EvaluateType call.
        /// </summary>
        private static Stack<Type> sTypeEvaluationStack = new Stack<Type>(kStackCapacity);

        public static Type EvaluateType(this UIData data, Collection<Name[]> path)
        {
            if (data == null)
            {
                return null;
            }

            Type dataType = data.GetType();
            sTypeEvaluationStack.Push(dataType);

            foreach (Name[] names in path)
            {
                foreach (Name name in names)
                {
                    // Once the type becomes null, all remaining names are ignored. Names whose
                    // hash code is zero are skipped.
                    if (dataType != null && name.GetHashCode() != 0)
                    {
                        if (UIData.kParentPath.Equals(name))
                        {
                            // Popping past the starting type empties the stack, and the result
                            // becomes null. For example, a path of just the parent path returns
                            // null.
                            sTypeEvaluationStack.Pop();
                        }
                        else
                        {
                            // The self path keeps the current type unless a tagged field of that
                            // name says otherwise.
                            Type propertyType = UIData.kSelfPath.Equals(name) ? dataType : null;

                            foreach (FieldInfo info in dataType.GetAttributeTaggedFields<DataBindableAttribute>(BindingFlags.Instance | BindingFlags.Public))
                            {
                                if (info.Name == name.ToString())
                                {
                                    if (ReflectionTypeHelpers.GetType<UIDataRef>.kType.IsAssignableFrom(info.FieldType))
                                    {
                                        Type[] types = info.FieldType.GetGenericArguments();
                                        if (types.Length > 0)
                                        {
                                            // A generic UIDataRef field resolves to its type
                                            // argument; any other match resolves to the field
                                            // type.
                                            propertyType = types[0];
                                            break;
                                        }
                                    }

                                    propertyType = info.FieldType;
                                }
                            }

                            // An unknown name pushes null, which ends evaluation with a null
                            // result.
                            sTypeEvaluationStack.Push(propertyType);
                        }

                        dataType = sTypeEvaluationStack.Count > 0 ? sTypeEvaluationStack.Peek() : null;
                    }
                }
            }

            sTypeEvaluationStack.Clear();
            return dataType;
        }

        public static UIData EvaluatePath(this UIData data, Collection<Name[]> path)
        {
            UIDataRef dataRef = data != null ? data.Self : null;

            foreach (Name[] names in path)
            {
                foreach (Name name in names)
                {
                    if (dataRef == null)
                    {
                        break;
                    }

                    // Empty names are skipped, so the empty segment from "a//b" has no effect.
                    if (name == Name.Empty)
                    {
                        continue;
                    }

                    if (UIData.kParentPath.Equals(name))
                    {
                        dataRef = dataRef.Parent;
                    }
                    else
                    {
                        dataRef = dataRef.GetProperty(name);
                    }
                }
            }

            // A failed step anywhere leaves dataRef null and yields null.
            if (dataRef == null)
            {
                return null;
            }

            return dataRef.Data;
        }
    }
}
