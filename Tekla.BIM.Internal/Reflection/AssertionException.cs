/*
 * Exception whose Message is the caller's formatted text and whose Assertion says which check
 * failed.
 */
namespace Tekla.BIM.Internal.Reflection
{
    using System;

    public sealed class AssertionException : Exception
    {
        public AssertionException(string assertion, string message, params object[] args)
            : base(string.Format(message, args))
        {
            this.Assertion = assertion;
        }

        public string Assertion { get; private set; }
    }
}
