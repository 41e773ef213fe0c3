/*
 * Carries responses between parts of the client as one envelope. BizRemoteVo holds the numeric
 * Code and the Mistake text, BizVo<TDto> adds typed Data, and the non-generic BizVo supplies
 * static factories for success and failure responses. Success factories always set Code to 1000.
 * Failure factories set 5000 unless the caller passes a code. Flag is computed from Code on every
 * read, so no separate success field can drift out of step with Code.
 */
namespace SeldaTro.Model.Vo
{
    public class BizRemoteVo
    {
        /// <summary>
        /// 状态标记
        /// </summary>
        public bool Flag
        {
            get
            {
                // Only 1000 counts as success: the 5000 set by the default failures gives false,
                // and so does any other code passed to Failure(code, mistake).
                return this.Code == 1000;
            }
        }

        /// <summary>
        /// 代码
        /// </summary>
        public int Code { get; set; }

        /// <summary>
        /// 提示信息
        /// </summary>
        public string Mistake { get; set; }
    }

    /// <summary>
    /// 与客户端之间通用响应
    /// </summary>
    /// <typeparam name="TDto"></typeparam>
    public class BizVo<TDto> : BizRemoteVo
    {
        /// <summary>
        /// 响应数据
        /// </summary>
        public TDto Data { get; set; }
    }

    /// <summary>
    /// 与客户端之间通用响应
    /// </summary>
    public class BizVo : BizVo<object>
    {
        /// <summary>
        /// 成功响应
        /// </summary>
        /// <returns></returns>
        public static BizVo Success()
        {
            // Only Code is set, so Data and Mistake stay null.
            return new BizVo { Code = 1000 };
        }
        public static BizVo Success(object data)
        {
            return new BizVo { Code = 1000, Data = data };
        }
        /// <summary>
        /// Without an argument Data is default(TResult), which is null for reference types and 0
        /// for numbers.
        /// </summary>
        public static BizVo<TResult> Success<TResult>()
        {
            return new BizVo<TResult> { Code = 1000 };
        }
        public static BizVo<TResult> Success<TResult>(TResult data)
        {
            return new BizVo<TResult> { Code = 1000, Data = data };
        }
       
        /// <summary>
        /// 失败响应
        /// </summary>
        /// <param name="mistake">错误信息</param>
        /// <returns></returns>
        public static BizVo Failure(string mistake)
        {
            // Code 5000 makes Flag false, and Mistake carries the message for the caller.
            return new BizVo { Code = 5000, Mistake = mistake };
        }
        /// <summary>
        /// 失败响应
        /// </summary>
        /// <param name="code">响应码</param>
        /// <param name="mistake">错误信息</param>
        public static BizVo Failure(int code, string mistake)
        {
            // The code is stored as given; passing 1000 here would make Flag report success.
            return new BizVo { Code = code, Mistake = mistake };
        }
        /// <summary>
        /// Neither Mistake nor Data is set, so only the code tells the caller it failed.
        /// </summary>
        public static BizVo Failure()
        {
            return new BizVo { Code = 5000 };
        }
        public static BizVo<TResult> Failure<TResult>()
        {
            return new BizVo<TResult> { Code = 5000 };
        }
        public static BizVo<TResult> Failure<TResult>(string mistake)
        {
            return new BizVo<TResult> { Code = 5000, Mistake = mistake };
        }
        public static BizVo<TResult> Failure<TResult>(int code, string mistake)
        {
            return new BizVo<TResult> { Code = code, Mistake = mistake };
        }
    }
}
