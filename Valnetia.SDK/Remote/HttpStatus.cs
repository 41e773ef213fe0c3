/*
 * Wraps an HTTP status code as an int. Implicit conversions from int and HttpStatusCode let the ==
 * and != operators compare a status directly with either.
 */
using System.Net;

namespace Valnetia.SDK.Remote
{
    /// <summary>
    /// HTTP 状态码：可与 int、HttpStatusCode 直接比较，可显式转为 int
    /// </summary>
    public struct HttpStatus
    {
        /// <summary>
        /// 成功
        /// </summary>
        public const int HTTP_OK = 200;

        private readonly int code;

        public HttpStatus(int code)
        {
            this.code = code;
        }

        public static implicit operator HttpStatus(int code)
        {
            return new HttpStatus(code);
        }

        public static implicit operator HttpStatus(HttpStatusCode code)
        {
            return new HttpStatus((int)code);
        }

        /// <summary>
        /// Explicit, so getting the number back needs a visible cast.
        /// </summary>
        public static explicit operator int(HttpStatus status)
        {
            return status.code;
        }

        public static bool operator ==(HttpStatus left, HttpStatus right)
        {
            return left.code == right.code;
        }

        public static bool operator !=(HttpStatus left, HttpStatus right)
        {
            return left.code != right.code;
        }

        /// <summary>
        /// Only a boxed HttpStatus can be equal here, so status.Equals(200) is false even though
        /// status == 200 is true.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is HttpStatus other && other.code == code;
        }

        /// <summary>
        /// The hash is the code itself, which matches operator == and Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return code;
        }

        public override string ToString()
        {
            return code.ToString();
        }
    }
}
