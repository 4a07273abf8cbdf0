/*
 * Builds a strongly typed generic list from an untyped sequence by finding the most derived class
 * that all elements share. The elements' runtime types are reduced to a common base class, List<T>
 * of that class is constructed through reflection, and each element is added through the reflected
 * Add method.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace VideoClient.DragDrop
{
    //TypeUtilities has a method to create a dynamic type list
    public class TypeUtilities
    {
        public static IEnumerable CreateDynamicallyTypedList(IEnumerable source)
        {
            // An empty source gives object, so the result is then an empty List<object>.
            Type elementType = GetCommonBaseClass(source);

            Type genericListType = typeof(List<>).MakeGenericType(new Type[] { elementType });
            var addMethod = genericListType.GetMethod("Add");
            var list = genericListType.GetConstructor(Type.EmptyTypes).Invoke(null);

            foreach (var element in source)
                addMethod.Invoke(list, new[] { element });

            return (IEnumerable)list;
        }

        public static Type GetCommonBaseClass(IEnumerable e)
        {
            var types = e.Cast<object>().Select(o => o.GetType()).ToArray();
            return GetCommonBaseClass(types);
        }

        public static Type GetCommonBaseClass(Type[] types)
        {
            if (types.Length == 0)
                return typeof(object);

            Type baseType = types[0];

            for (int i = 1; i < types.Length; i++)
            {
                // If the next type is an ancestor of the current answer, it becomes the answer;
                // for example, Button then Control gives Control.
                if (types[i].IsAssignableFrom(baseType))
                {
                    baseType = types[i];
                    continue;
                }

                // Otherwise the current answer climbs its BaseType chain until it accepts the new
                // type; for example, Button then TextBox climbs to their shared ancestor.
                // Interfaces are never considered, and the climb stops at object at the latest.
                while (!baseType.IsAssignableFrom(types[i]))
                    baseType = baseType.BaseType;
            }

            return baseType;
        }
    }
}
