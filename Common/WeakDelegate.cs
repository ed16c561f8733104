using System;
using System.Reflection;

namespace Common
{
    /// <summary>A delegate that does not keep its target alive: once the target is collected it is no longer called.</summary>
    public class WeakDelegate
    {
        private readonly WeakReference target;
        private readonly MethodInfo method;

        public WeakDelegate(Delegate action)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            target = action.Target == null ? null : new WeakReference(action.Target);
            method = action.Method;
        }

        public bool IsAlive => target == null || target.IsAlive;

        /// <summary>Calls the delegate with the arguments when its target is alive; <paramref name="invoked"/> tells whether it was called.</summary>
        public object Invoke(ref bool invoked, object[] args)
        {
            var instance = target?.Target;
            if (target != null && instance == null)
            {
                invoked = false;
                return null;
            }
            invoked = true;
            try
            {
                return method.Invoke(instance, args);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }
    }
}
