/*
 * Guard helpers that throw AssertionException when a check fails, carrying a fixed description of
 * the check plus the caller's message formatted with args. Each message goes through
 * string.Format, so literal braces in it must be written as {{ and }}.
 */
namespace Tekla.BIM.Internal.Reflection
{
    internal static class Assert
    {
        public static void IsNotNull(object obj, string message, params object[] args)
        {
            if (obj == null)
            {
                throw new AssertionException("Value cannot be null", message, args);
            }
        }

        public static void IsNotNullOrEmpty(string value, string message, params object[] args)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new AssertionException("Value cannot be null or empty", message, args);
            }
        }

        public static void IsTrue(bool value, string message, params object[] args)
        {
            if (!value)
            {
                throw new AssertionException("Value must be true", message, args);
            }
        }

        public static void IsFalse(bool value, string message, params object[] args)
        {
            if (value)
            {
                throw new AssertionException("Value must be false", message, args);
            }
        }

        public static void IsInstanceOf<T>(object obj, string message, params object[] args)
        {
            // A null is reported as a null failure first, which also keeps obj.GetType() below
            // from being called on null.
            IsNotNull(obj, message, args);

            // The runtime type must be T or derive from or implement it; a boxed int checked
            // against long fails, as no conversion is applied.
            if (!typeof(T).IsInstanceOfType(obj))
            {
                throw new AssertionException(
                    string.Format("Value must be an instance of type {0}, but is an instance of type {1}", typeof(T), obj.GetType()),
                    message,
                    args);
            }
        }

        public static void GreaterOrEqual(int actual, int expected, string message, params object[] args)
        {
            // Example: actual 0 with expected 1 throws, reporting both numbers; equal values pass.
            if (actual < expected)
            {
                throw new AssertionException(
                    string.Format("Actual value {0} must be greater or equal to expected value {1}", actual, expected),
                    message,
                    args);
            }
        }

        public static void SmallerOrEqual(int actual, int expected, string message, params object[] args)
        {
            // Mirror of GreaterOrEqual: actual 5 with expected 4 throws, while 4 with 4 passes.
            if (actual > expected)
            {
                throw new AssertionException(
                    string.Format("Actual value {0} must be smaller or equal to expected value {1}", actual, expected),
                    message,
                    args);
            }
        }
    }
}
