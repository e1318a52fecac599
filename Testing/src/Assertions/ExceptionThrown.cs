/*
 * Checks that a caught exception is an instance of TException, so a test can expect a thrown
 * exception type.
 */
using System;
using NUnit.Framework;

namespace Testing.Assertions
{
    public class ExceptionThrown<TException> : IAssertion<Exception> where TException : Exception
    {
        public void Verify(Exception exceptionThrown)
        {
            Assert.IsInstanceOf(typeof(TException), exceptionThrown);
        }
    }
}
