/*
 * Holds the signed-in user's identity, roles and right codes, and works out permission answers
 * from them. An admin passes every check at once. For anyone else, GetDataRightWhere builds a SQL
 * filter fragment from the role ids, HasDataRightW tests a write-rights string against those ids,
 * and the manager checks look for substrings in xRightCode. The constructor starts the right code
 * and the service-id list as empty. xRoles starts null, so it must be assigned before the
 * non-admin role checks run.
 */
using System;
using System.Collections.Generic;

namespace IxsaVik.Entity
{
    /// <summary>
    /// 当前用户
    /// </summary>
    public class CurrentUser
    {
        public CurrentUser()
        {
            // As constructed, xRightCode is non-null, so IsKmsManger and IsDocumentManager can
            // call IndexOf on it straight away.
            this.xHasRightServiceIds = new List<string>();
            this.xRightCode = "";
        }
        /// <summary>
        /// 用户id
        /// </summary>
        public string xUserId { get; set; }
        /// <summary>
        /// 工号
        /// </summary>
        public string xJobNum { get; set; }

        /// <summary>
        /// 用户名
        /// </summary>
        public string xUserName { get; set; }

        /// <summary>
        /// 真实姓名
        /// </summary>
        public string xFullName { get; set; }

        /// <summary>
        /// 是否是管理员
        /// </summary>
        public bool xIsAdmin
        {
            get;
            set;
        }

        /// <summary>
        /// 是否是客户（访客）
        /// </summary>
        public bool xIsCustom { get; set; }

        /// <summary>
        /// 是否是业务经理
        /// </summary>
        public bool xIsBusinessManager { get; set; }

        /// <summary>
        /// 是否是cio
        /// </summary>
        public bool xIsCIO { get; set; }

        /// <summary>
        /// 用户角色列表
        /// </summary>
        public List<RoleInfo> xRoles
        {
            get;
            set;
        }

        /// <summary>
        /// 用户角色名称字符串
        /// </summary>
        public string xRoleString
        {
            get;
            set;
        }

        /// <summary>
        /// 用户角色id字符串
        /// </summary>
        public string xRoleIds
        {
            get;
            set;
        }

        /// <summary>
        /// 功能权限代码
        /// </summary>
        public string xRightCode
        {
            get;
            set;
        }

        /// <summary>
        /// 组织机构简称
        /// </summary>
        public string xOrganName
        {
            get;
            set;
        }

        /// <summary>
        /// 部门名称
        /// </summary>
        public string xDepartmentName
        {
            get;
            set;
        }

        /// <summary>
        /// 获取角色数据过滤SQL
        /// </summary>
        /// <returns>Sql</returns>
        public string GetDataRightWhere()
        {
            return GetDataRightWhere("");
        }
        /// <summary>
        /// Admins get an empty string, which adds no filter. Anyone else gets a fragment starting
        /// with " and (", to be appended to an existing WHERE. A row passes if DF_Right_R is null,
        /// blank or 'all', or contains any role id. Example: roles r1 and r2 with alias t give "
        /// and (t.DF_Right_R IS NULL or TRIM(t.DF_Right_R) = '' or TRIM(t.DF_Right_R) = 'all' or
        /// t.DF_Right_R like '%r1%' or t.DF_Right_R like '%r2%')".
        /// </summary>
        public string GetDataRightWhere(string tableAliasName)
        {
            if (this.xIsAdmin)
            {
                return "";
            }
            var strRightWhere = " and (DF_Right_R IS NULL or TRIM(DF_Right_R) = '' or TRIM(DF_Right_R) = 'all'";
            foreach (var r in this.xRoles)
            {
                // Single quotes in a role id are doubled so the id stays inside the SQL string
                // literal. A null id is treated as an empty string.
                strRightWhere = strRightWhere + " or DF_Right_R like '%" + (r.RoleId ?? "").Replace("'", "''") + "%'";
            }
            if (!string.IsNullOrEmpty(tableAliasName))
            {
                // The alias is added by text replacement only after every role clause is built, so
                // each column reference gets the prefix.
                strRightWhere = strRightWhere.Replace("DF_Right_R", tableAliasName + ".DF_Right_R");
            }
            return strRightWhere + ")";
        }

        /********************************************************
         * 
         * 当前人所有拥有权限的服务目录 - 与检索条件不同
         * 
         *******************************************************/

        /// <summary>
        /// 当前用户有权限的服务目录id
        /// </summary>
        public List<string> xHasRightServiceIds { get; set; }

        /********************************************************
         * 
         * 数据权限验证
         * 
         * *****************************************************/

        /// <summary>
        /// 是否拥有操作数据的权限
        /// </summary>
        /// <param name="DF_Right_W"></param>
        /// <returns>是否拥有数据权限</returns>
        public bool HasDataRightW(string DF_Right_W)
        {
            try
            {
                if (this.xIsAdmin)
                    return true;
                if (DF_Right_W == "all" || DF_Right_W == "")
                    return true;
                if (DF_Right_W == "none")
                    return false;
                // The order matters: admin grants, then "all" or empty grants, then "none" denies,
                // and only after that does a role id found anywhere in the string grant. A null
                // argument passes the first three tests. It then throws at IndexOf if the user has
                // roles, and returns false if the role list is empty.
                foreach(var r in this.xRoles)
                {
                    if(DF_Right_W.IndexOf(r.RoleId) != -1)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch(Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// True for admins, or when "knowledge_m" appears anywhere in xRightCode.
        /// </summary>
        public bool IsKmsManger()
        {
            if (xIsAdmin)
                return true;
            if (xRightCode.IndexOf("knowledge_m") != -1)
                return true;
            return false;
        }

        /// <summary>
        /// 是否是文档管理员
        /// </summary>
        /// <returns></returns>
        public bool IsDocumentManager()
        {
            // Same pattern as IsKmsManger, but it looks for "document_w".
            if (xIsAdmin)
                return true;
            if (xRightCode.IndexOf("document_w") != -1)
                return true;
            return false;
        }


        /// <summary>
        /// 是否为匿名访问
        /// </summary>
        public bool IsAnimous { get; set; }

        /******************************************
         * 
         * 可定制模块使用
         * 
         *******************************************/

        /// <summary>
        /// 当前自定义部门名称
        /// </summary>
        public string CustomOrgName { get; set; }




        /// <summary>
        /// Prefixes the key with the user id so that different users' cache entries don't collide.
        /// A null xUserId leaves the key unchanged.
        /// </summary>
        public string GetCacheKey(string key)
        {
            return this.xUserId + key;
        }
    }

    /// <summary>
    /// One of the user's roles. RoleId is the value that the data-right checks search for.
    /// </summary>
    public class RoleInfo
    {
        public string RoleId { get; set; }
        public string RoleText { get; set; }
        public string RoleRightCode { get; set; }
        public int RoleType { get; set; }
    }
}
