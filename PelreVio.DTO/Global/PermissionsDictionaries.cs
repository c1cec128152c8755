/*
 * Declares the permission catalogue. Each PermissionEnum member carries attributes giving its
 * permission type, a parent category and an identifying text. The categories form
 * PermissionCategoryEnum with the same tags, and PermissionLevelEnum supplies combinable access
 * bits. PermissionTypeEnum provides the three type values used across both enums.
 */
using System.ComponentModel;

namespace PelreVio.DTO.Global
{
    /// <summary>
    /// Permission members head an area, such as CompanyManagement or UserManagement, and
    /// BoolPermission members follow under the same parent; values lie numerically near their
    /// parent, for example CompanyCreate at -101200 under the CompanyManagement category at
    /// -101000.
    /// </summary>
    public enum PermissionEnum
    {
        [PermissionType(PermissionTypeEnum.Permission)]
        [Parent(PermissionCategoryEnum.CompanyManagement)]
        [Ident("CompanyManagement")]
        CompanyManagement = -101100,
        [PermissionType(PermissionTypeEnum.BoolPermission)]
        [Parent(PermissionCategoryEnum.CompanyManagement)]
        [Ident("Create Company")]
        CompanyCreate = -101200,
        [PermissionType(PermissionTypeEnum.BoolPermission)]
        [Parent(PermissionCategoryEnum.CompanyManagement)]
        [Ident("Create Site")]
        CompanySiteCreate = -101300,
        [PermissionType(PermissionTypeEnum.BoolPermission)]
        [Parent(PermissionCategoryEnum.CompanyManagement)]
        [Ident("Edit own Company")]
        CompanyEditOwnCompany = -101400,
        /// <summary>
        /// RoleManagement has the Global category as its parent rather than a category of its own.
        /// </summary>
        [PermissionType(PermissionTypeEnum.Permission)]
        [Parent(PermissionCategoryEnum.Global)]
        [Ident("RoleManagement")]
        RoleManagement = -102100,
        /// <summary>
        /// Only this member carries a Description attribute besides its Ident.
        /// </summary>
        [PermissionType(PermissionTypeEnum.Permission)]
        [Parent(PermissionCategoryEnum.UserManagement)]
        [Description("Create/Update/Delete Users")]
        [Ident("UserManagement")]
        UserManagement = -103100,
        [PermissionType(PermissionTypeEnum.BoolPermission)]
        [Parent(PermissionCategoryEnum.UserManagement)]
        [Ident("Reset Password")]
        UserResetPassword = -103200,
        [PermissionType(PermissionTypeEnum.BoolPermission)]
        [Parent(PermissionCategoryEnum.UserManagement)]
        [Ident("Reset 2FA")]
        UserReset2FA = -103300,
        [PermissionType(PermissionTypeEnum.BoolPermission)]
        [Parent(PermissionCategoryEnum.UserManagement)]
        [Ident("Impersonate User")]
        UserImpersonate = -103400,
        [PermissionType(PermissionTypeEnum.BoolPermission)]
        [Parent(PermissionCategoryEnum.UserManagement)]
        [Ident("View own Login Logs")]
        UserViewOwnLoginLogs = -103500,
        [PermissionType(PermissionTypeEnum.BoolPermission)]
        [Parent(PermissionCategoryEnum.UserManagement)]
        [Ident("View foreign Login Logs")]
        UserViewForeignLoginLogs = -103600,
        [PermissionType(PermissionTypeEnum.BoolPermission)]
        [Parent(PermissionCategoryEnum.UserManagement)]
        [Ident("Create new user")]
        UserCreate = -103700,
        /// <summary>
        /// FmeaManagement, ActionManagement, Smart, MasterData and ProcessFlow have Fmea as their
        /// direct parent, while the export and parameter entries sit under the Form and Parameter
        /// categories.
        /// </summary>
        [PermissionType(PermissionTypeEnum.Permission)]
        [Parent(PermissionCategoryEnum.Fmea)]
        [Ident("FMEA Management")]
        FmeaManagement = -201000,
        [PermissionType(PermissionTypeEnum.Permission)]
        [Parent(PermissionCategoryEnum.Fmea)]
        [Ident("Action Management")]
        ActionManagement = -202000,
        [PermissionType(PermissionTypeEnum.Permission)]
        [Parent(PermissionCategoryEnum.Fmea)]
        [Ident("Smart")]
        Smart = -203000,
        /// <summary>
        /// The four Form members are BoolPermission entries whose values run -204100 to -204400
        /// under the Form category at -204000.
        /// </summary>
        [PermissionType(PermissionTypeEnum.BoolPermission)]
        [Parent(PermissionCategoryEnum.Form)]
        [Ident("View Form")]
        FormView = -204100,
        [PermissionType(PermissionTypeEnum.BoolPermission)]
        [Parent(PermissionCategoryEnum.Form)]
        [Ident("PDF Export")]
        FormPdfExport = -204200,
        [PermissionType(PermissionTypeEnum.BoolPermission)]
        [Parent(PermissionCategoryEnum.Form)]
        [Ident("Excel Export")]
        FormExcelExport = -204300,
        [PermissionType(PermissionTypeEnum.BoolPermission)]
        [Parent(PermissionCategoryEnum.Form)]
        [Ident("CSV Export")]
        FormCsvExport = -204400,
        [PermissionType(PermissionTypeEnum.Permission)]
        [Parent(PermissionCategoryEnum.Fmea)]
        [Ident("Master Data")]
        MasterData = -205000,
        [PermissionType(PermissionTypeEnum.Permission)]
        [Parent(PermissionCategoryEnum.Parameter)]
        [Ident("Parameter Management")]
        ParameterManagement = -206100,
        [PermissionType(PermissionTypeEnum.Permission)]
        [Parent(PermissionCategoryEnum.Fmea)]
        [Ident("Process Flow")]
        ProcessFlow = -207100,
    }

    /// <summary>
    /// Levels combine bitwise, so Read | GrantRead is 5 and Full is 1|2|4|8 = 15; with combined
    /// values, testing one level means testing its bit, not comparing for equality.
    /// </summary>
    [Flags]
    public enum PermissionLevelEnum
    {
        None = 0,
        Read = 1,
        Write = 2,
        GrantRead = 4,
        GrantWrite = 8,
        Full = Read | Write | GrantRead | GrantWrite
    }

    /// <summary>
    /// All six members use the Category type; Global and Fmea have no Parent attribute,
    /// CompanyManagement and UserManagement point to Global, and Form and Parameter point to Fmea.
    /// </summary>
    public enum PermissionCategoryEnum
    {
        [PermissionType(PermissionTypeEnum.Category)]
        [Ident("Global")]
        Global = -100000,
        [PermissionType(PermissionTypeEnum.Category)]
        [Parent(PermissionCategoryEnum.Global)]
        [Ident("CompanyManagement")]
        CompanyManagement = -101000,
        [PermissionType(PermissionTypeEnum.Category)]
        [Parent(PermissionCategoryEnum.Global)]
        [Ident("UserManagement")]
        UserManagement = -103000,
        [PermissionType(PermissionTypeEnum.Category)]
        [Ident("Fmea")]
        Fmea = -200000,
        [PermissionType(PermissionTypeEnum.Category)]
        [Parent(PermissionCategoryEnum.Fmea)]
        [Ident("Form")]
        Form = -204000,
        [PermissionType(PermissionTypeEnum.Category)]
        [Parent(PermissionCategoryEnum.Fmea)]
        [Ident("Parameter")]
        Parameter = -206000

    }
    /// <summary>
    /// Members take implicit values 0, 1 and 2 in declared order, so reordering them changes their
    /// numbers.
    /// </summary>
    public enum PermissionTypeEnum
    {
        Permission,
        BoolPermission,
        Category
    }
}
