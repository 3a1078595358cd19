/*
 * An application exception that carries an ExceptionType alongside the usual message and inner
 * exception, so handlers can branch on the category.
 */
using System;
using IxsaVik.Entity;

namespace IxsaVik.Entity
{
    public class NiAppException : Exception
    {
        public NiAppException(ExceptionType exceptionType) : base()
        {
            _ExceptionType = exceptionType;
        }
        public NiAppException(ExceptionType exceptionType, string message) : base(message)
        {
            _ExceptionType = exceptionType;
        }

        public NiAppException(ExceptionType exceptionType, string message, Exception innerException) : base(message, innerException)
        {
            _ExceptionType = exceptionType;
        }

        /// <summary>
        /// Defaults to 未知, but every constructor overwrites it with the type the caller passes.
        /// </summary>
        private ExceptionType _ExceptionType = ExceptionType.未知;
        /// <summary>
        /// 异常类型
        /// </summary>
        public ExceptionType ExceptionType => _ExceptionType;
    }
}
