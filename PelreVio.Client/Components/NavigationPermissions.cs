/*
 * Turns the user's read permissions into on/off flags for the navigation entries. InitializeAsync
 * asks the injected permission service about one permission at a time, waiting for each answer
 * before asking the next. It writes each answer into one or two properties that only this class
 * can set, so callers should read the flags only after that task completes.
 */
using PelreVio.Client.Services;
using PelreVio.DTO.Global;

namespace PelreVio.Client.Components
{
    /// <summary>
    /// Which entries the navigation shows: each flag is the user's read permission on the page's
    /// permission; the flags stay false until InitializeAsync has run.
    /// </summary>
    public class NavigationPermissions
    {
        private readonly IPermissionService permissionService;

        public NavigationPermissions(IPermissionService permissionService)
        {
            this.permissionService = permissionService;
        }

        public bool VisibilityFmea { get; private set; }
        public bool VisibilityActions { get; private set; }
        public bool VisibilityDefinedActions { get; private set; }
        public bool VisibilityCompany { get; private set; }
        public bool VisibilityRoles { get; private set; }
        public bool VisibilityRole { get; private set; }
        public bool VisibilityUser { get; private set; }
        public bool VisibilityMasterData { get; private set; }
        public bool VisibilityProcessFlow { get; private set; }
        public bool VisibilityFmeaSmart { get; private set; }
        public bool VisibilityForm { get; private set; }
        public bool VisibilityParameter { get; private set; }
        public bool VisibilityBusinessCards { get; private set; }
        public bool VisibilityTranslations { get; private set; }

        public async Task InitializeAsync()
        {
            // The checks run one after another, not in parallel. An exception from the service
            // stops the remaining checks, and every later flag keeps the value it had.
            VisibilityFmea = await CanRead(PermissionEnum.FmeaManagement);
            // One answer for action management feeds both action entries, so those two always show
            // or hide together.
            VisibilityActions = VisibilityDefinedActions = await CanRead(PermissionEnum.ActionManagement);
            VisibilityCompany = await CanRead(PermissionEnum.CompanyManagement);
            // In the same way, one role-management answer sets both role flags.
            VisibilityRoles = VisibilityRole = await CanRead(PermissionEnum.RoleManagement);
            VisibilityUser = await CanRead(PermissionEnum.UserManagement);
            VisibilityMasterData = await CanRead(PermissionEnum.MasterData);
            VisibilityProcessFlow = await CanRead(PermissionEnum.ProcessFlow);
            VisibilityFmeaSmart = await CanRead(PermissionEnum.Smart);
            VisibilityForm = await CanRead(PermissionEnum.FormView);
            VisibilityParameter = await CanRead(PermissionEnum.ParameterManagement);
        }

        /// <summary>
        /// Every check asks for the Read level only. The service's answer for that level and
        /// permission becomes the flag unchanged.
        /// </summary>
        private Task<bool> CanRead(PermissionEnum permission) => permissionService.HasPermissionAsync(PermissionLevelEnum.Read, permission);
    }
}
