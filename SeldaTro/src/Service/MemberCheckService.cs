/*
 * Gates features by membership type: fails when LocalSession.AuthUser is the plain Member type,
 * and succeeds for any other type.
 */
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Inject.Annotation;

namespace SeldaTro.Service
{
    [InjectService]
    public class MemberCheckService
    {
        /// <summary>
        /// 所有的功能都可以使用此功能判断是否可用
        /// </summary>
        /// <returns></returns>
        public BizVo CheckEnabledFunction()
        {
            if (LocalSession.AuthUser.MemberType == Enums.MemberEnum.MemberTypeEnum.Member)
            {
                return BizVo.Failure("普通会员没有权限使用");
            }

            return BizVo.Success();
        }
    }
}
