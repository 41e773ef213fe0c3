/*
 * Holds the logged-in session in three static fields and loads each one lazily from the local
 * database when it is read while empty. Init fills all three after login, InitAuthUser replaces
 * only the user, and ClearCache empties them so the next read returns to the stored collections.
 * The one-line user and company properties all derive from AuthUser, so reading them can also
 * trigger that load. They return null, or the ordinary member type, when no user is stored.
 */
using System.Collections.Generic;
using System.Linq;
using SeldaTro.Model.Lite;
using SeldaTro.Utils;

namespace SeldaTro.Support
{
    /// <summary>
    /// 当前登录会话：登录用户、购货机构与权限（缓存本地库中登录时保存的数据）
    /// </summary>
    public static class LocalSession
    {
        private static AuthUserLite authUser;
        private static PurchaserCompanyLite company;
        private static List<PermissionLite> permissions;

        /// <summary>
        /// 登录成功后初始化会话
        /// </summary>
        public static void Init(AuthUserLite user, PurchaserCompanyLite purchaserCompany, List<PermissionLite> permissionList)
        {
            authUser = user;
            company = purchaserCompany;
            // Nulls are accepted here; each getter then falls back to loading its value from the
            // database.
            permissions = permissionList;
        }

        /// <summary>
        /// 更新登录用户
        /// </summary>
        public static void InitAuthUser(AuthUserLite user)
        {
            authUser = user;
        }

        /// <summary>
        /// 清除缓存，下次读取时从本地库重新加载
        /// </summary>
        public static void ClearCache()
        {
            // Only the fields are reset; the stored collections are untouched, so the next read
            // reloads the same saved data.
            authUser = null;
            company = null;
            permissions = null;
        }

        /// <summary>
        /// 登录用户
        /// </summary>
        public static AuthUserLite AuthUser
        {
            // Takes the first document of the AuthUser collection. If the collection is empty, the
            // field stays null, so every read queries the database again until a user is stored.
            get { return authUser ?? (authUser = Load<AuthUserLite>("AuthUser").FirstOrDefault()); }
        }

        /// <summary>
        /// 所属购货机构
        /// </summary>
        public static PurchaserCompanyLite Company
        {
            get { return company ?? (company = Load<PurchaserCompanyLite>("PurchaserCompany").FirstOrDefault()); }
        }

        /// <summary>
        /// 权限
        /// </summary>
        public static List<PermissionLite> Permissions
        {
            // Unlike the two single records, this takes the whole collection. An empty collection
            // gives an empty, non-null list that is cached and not reloaded.
            get { return permissions ?? (permissions = Load<PermissionLite>("PurchaserPermission")); }
        }

        private static List<T> Load<T>(string name)
        {
            using (var db = DbCenterUtils.Open())
            {
                // ToList reads all documents while the database is still open, before the using
                // block disposes it.
                return db.GetCollection<T>(name).FindAll().ToList();
            }
        }

        #region 登录用户信息
        public static string AccessToken => AuthUser?.AccessToken;
        public static string Username => AuthUser?.Username;
        public static string Phone => AuthUser?.Phone;
        public static string Avatar => AuthUser?.Avatar;
        public static string RegisterTime => AuthUser?.RegisterTime;
        public static string EffectiveEndTime => AuthUser?.EffectiveEndTime;
        public static string PurchaserId => AuthUser?.PurchaserId;
        public static string WorkerId => AuthUser?.WorkerId;
        public static string WorkerName => AuthUser?.WorkerName;
        /// <summary>
        /// Falls back to the ordinary member code when no user is loaded, so IsMember is false
        /// without a session.
        /// </summary>
        public static int MemberType => AuthUser?.MemberType ?? Enums.MemberEnum.MemberTypeEnum.Member;

        /// <summary>
        /// 是否购货机构主账号登录
        /// </summary>
        public static bool IsPurchaser => AuthUser?.LoginType == 1;

        /// <summary>
        /// 是否付费会员（非普通会员）
        /// </summary>
        public static bool IsMember => MemberType != Enums.MemberEnum.MemberTypeEnum.Member;
        #endregion

        #region 购货机构信息
        /// <summary>
        /// These read company details from the user record, not from the Company property, so they
        /// never load the PurchaserCompany collection.
        /// </summary>
        public static string CompanyName => AuthUser?.CompanyName;
        public static string CompanyAvatar => AuthUser?.CompanyAvatar;
        public static string CompanyContact => AuthUser?.CompanyContact;
        public static string CompanyPhone => AuthUser?.CompanyContactPhone;
        public static string CompanyDetailAddress => AuthUser?.CompanyFullAddress;
        #endregion
    }
}
