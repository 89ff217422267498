using System;
using System.Linq;
using System.Reflection;

namespace Utility
{
    /// <summary>
    /// Calls a method by name, as the behaviour machines do for their states.
    /// </summary>
    public static class MethodManagement
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public
            | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// Calls methodName (any visibility, declared on the target's type or a base type) and returns its result.
        /// Null or empty args mean none; arguments beyond the method's parameters are dropped, and missing
        /// trailing parameters get their default value. A missing method does nothing and returns null.
        /// </summary>
        public static object MethodInvoke(object target, string methodName, params object[] args)
        {
            args = args ?? new object[0];
            var method = FindMethod(target.GetType(), methodName, args.Length);
            if (method == null)
            {
                return null;
            }
            var parameters = method.GetParameters();
            var callArgs = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                if (i < args.Length)
                {
                    callArgs[i] = args[i];
                }
                else if (parameters[i].HasDefaultValue)
                {
                    callArgs[i] = parameters[i].DefaultValue;
                }
                else
                {
                    var type = parameters[i].ParameterType;
                    callArgs[i] = type.IsValueType ? Activator.CreateInstance(type) : null;
                }
            }
            return method.Invoke(target, callArgs);
        }

        // The most derived declaration wins; among overloads, the one taking exactly argCount parameters.
        static MethodInfo FindMethod(Type type, string methodName, int argCount)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var methods = t.GetMethods(Flags).Where(m => m.Name == methodName).ToArray();
                if (methods.Length > 0)
                {
                    return methods.FirstOrDefault(m => m.GetParameters().Length == argCount) ?? methods[0];
                }
            }
            return null;
        }
    }
}
