namespace Utility
{
    /// <summary>
    /// Calls a method by name, as the behaviour machines do for their states.
    /// </summary>
    public static class MethodManagement
    {
        /// <summary>
        /// Calls the public method methodName and returns its result. Null or empty args mean none;
        /// arguments beyond the method's parameters are dropped, missing ones get the parameter's
        /// default value. A missing method does nothing and returns null.
        /// </summary>
        public static object MethodInvoke(object target, string methodName, params object[] args)
        {
            var method = target.GetType().GetMethod(methodName);
            if (method == null)
            {
                return null;
            }
            args = args ?? new object[0];
            var parameters = method.GetParameters();
            var callArgs = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                // A null left for a value-type parameter reaches the method as its zero value.
                callArgs[i] = i < args.Length ? args[i]
                    : parameters[i].HasDefaultValue ? parameters[i].DefaultValue : null;
            }
            return method.Invoke(target, callArgs);
        }
    }
}
