/*
 * Builds the application's top navigation bar directly with a RenderTreeBuilder, and adds a second
 * bar of FMEA links only while the path is /fmea/{number}/… . Visible links depend on
 * AuthorizeView's sign-in state and on the flags of a NavigationPermissions object that
 * OnInitializedAsync creates and loads. The component tracks the current base-relative URL through
 * NavigationManager.LocationChanged. It feeds that URL into the logout form's ReturnUrl and
 * re-renders, so the FMEA sub-menu follows navigation. AddNavItem, Label and Text are shared
 * helpers that build list items and their child content, and Dispose must run to detach the
 * location handler.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using PelreVio.Client.Services;

namespace PelreVio.Client.Components
{
    public class NavMenu2 : ComponentBase, IDisposable
    {
        /// <summary>
        /// Added as a valueless attribute on every element built here. The same token is also
        /// written literally inside each markup string, so changing this constant alone leaves
        /// those strings out of step.
        /// </summary>
        private const string Scope = "b-evkkraq57p";

        /// <summary>
        /// Set by the framework's injection before OnInitializedAsync runs; default! only silences
        /// the nullable warning.
        /// </summary>
        [Inject] private IPermissionService PermissionService { get; set; } = default!;
        [Inject] private NavigationManager NavigationManager { get; set; } = default!;

        /// <summary>
        /// Base-relative path of the current page, e.g. "fmea/42/form". It is refreshed on every
        /// location change and used as the logout form's ReturnUrl.
        /// </summary>
        private string currentUrl = string.Empty;
        /// <summary>
        /// Null until OnInitializedAsync assigns it. Every read below uses ?. with ?? false, so a
        /// render before that point hides all permission-dependent links instead of throwing.
        /// </summary>
        private NavigationPermissions navigationPermissions = default!;

        /// <summary>
        /// Sequence numbers are fixed literals that increase through the method, so the diffing
        /// step can match the same frame across renders even when conditional branches add or skip
        /// items. Each Open call must be closed by the matching Close call in reverse order; a
        /// misplaced Close shifts every later element into the wrong parent.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "nav");
            builder.AddAttribute(1, "class", "navbar navbar-expand-lg bg-light");
            builder.AddAttribute(2, Scope);
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "container-fluid");
            builder.AddAttribute(5, Scope);
            builder.AddMarkupContent(6, "<a class=\"navbar-brand\" href=\"#\" b-evkkraq57p><img src=\"/images/logo-64px.png\" alt=\"Logo\" width=\"25\" height=\"25\" class=\"d-inline-block align-text-top\" b-evkkraq57p>\r\n            pelreVio\r\n        </a>\r\n        ");
            builder.AddMarkupContent(7, "<button class=\"navbar-toggler\" type=\"button\" data-bs-toggle=\"collapse\" data-bs-target=\"#navbarSupportedContent\" aria-controls=\"navbarSupportedContent\" aria-expanded=\"false\" aria-label=\"Toggle navigation\" b-evkkraq57p><span class=\"navbar-toggler-icon\" b-evkkraq57p></span></button>\r\n        ");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "collapse navbar-collapse");
            builder.AddAttribute(10, "id", "navbarSupportedContent");
            builder.AddAttribute(11, Scope);

            // Main links
            builder.OpenElement(12, "ul");
            builder.AddAttribute(13, "class", "navbar-nav me-auto mb-2 mb-lg-0");
            builder.AddAttribute(14, Scope);
            builder.OpenElement(15, "li");
            builder.AddAttribute(16, "class", "nav-item");
            builder.AddAttribute(17, Scope);
            builder.OpenComponent<NavLink>(18);
            builder.AddComponentParameter(19, "class", "nav-link");
            builder.AddComponentParameter(20, "href", "");
            // Match All makes Home active only on the exact base URL. With the default prefix
            // matching, an empty href would match every page.
            builder.AddComponentParameter(21, "Match", NavLinkMatch.All);
            builder.AddAttribute(22, "ChildContent", Label("\r\n                        Home\r\n                    "));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(24, "\r\n                ");
            builder.OpenComponent<AuthorizeView>(25);
            // This fragment renders only for a signed-in user, so the FMEA and Actions links are
            // gated both by sign-in and by their own permission flags.
            builder.AddAttribute(26, "Authorized", (RenderFragment<AuthenticationState>)(context => content =>
            {
                if (navigationPermissions?.VisibilityFmea ?? false)
                {
                    // AddNavItem numbers its frames inside its own region, so 27 and 35 only need
                    // to be distinct and increasing among this fragment's direct frames.
                    AddNavItem(content, 27, "nav-item", "nav-link", "fmea",
                        Label("\r\n                                    FMEA\r\n                                "));
                }
                if (navigationPermissions?.VisibilityActions ?? false)
                {
                    AddNavItem(content, 35, "nav-item", "nav-link", "fmea/actions",
                        Label("\r\n                                    Actions\r\n                                "));
                }
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(43, "\r\n            ");

            // Administration and account
            builder.OpenElement(44, "ul");
            builder.AddAttribute(45, "class", "navbar-nav justify-content-end");
            builder.AddAttribute(46, Scope);
            builder.OpenComponent<AuthorizeView>(47);
            builder.AddAttribute(48, "Authorized", (RenderFragment<AuthenticationState>)(context => content =>
            {
                // The Verwaltung dropdown is emitted when at least one of the flags checked in
                // HasAdministrationEntries is set. The inner list then shows just the entries
                // whose own flag is true.
                if (HasAdministrationEntries())
                {
                    content.OpenElement(49, "li");
                    content.AddAttribute(50, "class", "nav-item dropdown navbar-right");
                    content.AddAttribute(51, Scope);
                    content.AddMarkupContent(52, "<a class=\"nav-link dropdown-toggle\" href=\"#\" role=\"button\" data-bs-toggle=\"dropdown\" aria-expanded=\"false\" b-evkkraq57p>\r\n                                    Verwaltung\r\n                                </a>\r\n                                ");
                    content.OpenElement(53, "ul");
                    content.AddAttribute(54, "class", "dropdown-menu dropdown-menu-end");
                    content.AddAttribute(55, Scope);
                    if (navigationPermissions?.VisibilityCompany ?? false)
                    {
                        // Text encodes the label as plain content; the main links use Label
                        // because their strings carry whitespace markup.
                        AddNavItem(content, 56, null, "dropdown-item", "company", Text("Company"));
                    }
                    if (navigationPermissions?.VisibilityRoles ?? false)
                    {
                        AddNavItem(content, 63, null, "dropdown-item", "role", Text("Roles"));
                    }
                    if (navigationPermissions?.VisibilityUser ?? false)
                    {
                        AddNavItem(content, 70, null, "dropdown-item", "user", Text("User"));
                    }
                    content.CloseElement();
                    content.CloseElement();
                }
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(77, "\r\n                ");
            builder.OpenComponent<AuthorizeView>(78);
            // Signed-out visitors get a Login button in the right-hand list, and signed-in users
            // get nothing from this AuthorizeView.
            builder.AddAttribute(79, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => content =>
            {
                AddNavItem(content, 80, "nav-item", "nav-link", "Account/Login",
                    Label("<button class=\"btn btn-primary btn-sm\" b-evkkraq57p><i class=\"bi bi-door-open\" b-evkkraq57p></i>\r\n                                    Login\r\n                                </button>"));
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(88, "\r\n                ");
            // The account dropdown itself is always rendered. Its items switch between a manage
            // link plus logout form when signed in and a plain Login link otherwise.
            builder.OpenElement(89, "li");
            builder.AddAttribute(90, "class", "nav-item dropdown navbar-right");
            builder.AddAttribute(91, Scope);
            builder.AddMarkupContent(92, "<a class=\"nav-link dropdown-toggle\" href=\"#\" role=\"button\" data-bs-toggle=\"dropdown\" aria-expanded=\"false\" b-evkkraq57p><svg xmlns=\"http://www.w3.org/2000/svg\" width=\"22\" height=\"22\" fill=\"currentColor\" class=\"bi bi-person-circle\" viewBox=\"0 0 16 16\" b-evkkraq57p><path d=\"M11 6a3 3 0 1 1-6 0 3 3 0 0 1 6 0\" b-evkkraq57p></path>\r\n                            <path fill-rule=\"evenodd\" d=\"M0 8a8 8 0 1 1 16 0A8 8 0 0 1 0 8m8-7a7 7 0 0 0-5.468 11.37C3.242 11.226 4.805 10 8 10s4.757 1.225 5.468 2.37A7 7 0 0 0 8 1\" b-evkkraq57p></path></svg></a>\r\n                    ");
            builder.OpenElement(93, "ul");
            builder.AddAttribute(94, "class", "dropdown-menu dropdown-menu-end");
            builder.AddAttribute(95, Scope);
            builder.OpenComponent<AuthorizeView>(96);
            builder.AddAttribute(97, "Authorized", (RenderFragment<AuthenticationState>)(context => content =>
            {
                AddNavItem(content, 98, null, "nav-link", "Account/Manage",
                    name => name.AddContent(0, context.User.Identity?.Name));
                content.AddMarkupContent(105, "\r\n                                ");
                content.OpenElement(106, "li");
                content.AddAttribute(107, Scope);
                // Logout is a POST form rather than a link. It carries the antiforgery field
                // rendered by AntiforgeryToken and the current page as ReturnUrl.
                content.OpenElement(108, "form");
                content.AddAttribute(109, "action", "Account/Logout");
                content.AddAttribute(110, "method", "post");
                content.AddAttribute(111, Scope);
                content.OpenComponent<AntiforgeryToken>(112);
                content.CloseComponent();
                content.AddMarkupContent(113, "\r\n                                        ");
                content.OpenElement(114, "input");
                content.AddAttribute(115, "type", "hidden");
                content.AddAttribute(116, "name", "ReturnUrl");
                // Read at render time, so the value stays current after a navigation only because
                // OnLocationChanged triggers a new render.
                content.AddAttribute(117, "value", currentUrl);
                content.AddAttribute(118, Scope);
                content.CloseElement();
                content.AddMarkupContent(119, "\r\n                                        ");
                content.AddMarkupContent(120, "<button type=\"submit\" class=\"nav-link\" b-evkkraq57p>\r\n                                            Logout\r\n                                        </button>");
                content.CloseElement();
                content.CloseElement();
            }));
            builder.AddAttribute(121, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => content =>
            {
                AddNavItem(content, 122, null, "nav-link", "Account/Login",
                    Label("\r\n                                        Login\r\n                                    "));
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Sub-menu of an opened FMEA
            if (IsFmeaPageWithId(out var fmeaId))
            {
                builder.OpenElement(129, "nav");
                builder.AddAttribute(130, "class", "navbar navbar-expand-lg bg-light");
                builder.AddAttribute(131, "style", "--bs-navbar-padding-y:0px;background-color: #aaadbd24 !important;");
                builder.AddAttribute(132, Scope);
                builder.OpenElement(133, "div");
                builder.AddAttribute(134, "class", "container-fluid");
                builder.AddAttribute(135, Scope);
                builder.OpenElement(136, "div");
                builder.AddAttribute(137, "class", "collapse navbar-collapse");
                builder.AddAttribute(138, "id", "navbarSupportedContent");
                builder.AddAttribute(139, Scope);
                builder.OpenElement(140, "ul");
                builder.AddAttribute(141, "class", "navbar-nav me-auto mb-2 mb-lg-0");
                builder.AddAttribute(142, Scope);
                builder.OpenComponent<AuthorizeView>(143);
                builder.AddAttribute(144, "Authorized", (RenderFragment<AuthenticationState>)(context => content =>
                {
                    if (navigationPermissions?.VisibilityMasterData ?? false)
                    {
                        // fmeaId keeps the path segment's original text, so "/fmea/007/form"
                        // yields the link "fmea/007/master-data" rather than "fmea/7/...".
                        AddNavItem(content, 145, "nav-item", "nav-link", "fmea/" + fmeaId + "/master-data",
                            Label("\r\n                                        Master Data\r\n                                    "));
                    }
                    if (navigationPermissions?.VisibilityProcessFlow ?? false)
                    {
                        AddNavItem(content, 153, "nav-item", "nav-link", "fmea/" + fmeaId + "/process-flow",
                            Label("\r\n                                        Process flow diagram\r\n                                    "));
                    }
                    if (navigationPermissions?.VisibilityFmeaSmart ?? false)
                    {
                        AddNavItem(content, 161, "nav-item", "nav-link", "fmea/" + fmeaId + "/smart",
                            Label("\r\n                                        FMEA Smart\r\n                                    "));
                    }
                    if (navigationPermissions?.VisibilityForm ?? false)
                    {
                        AddNavItem(content, 169, "nav-item", "nav-link", "fmea/" + fmeaId + "/form",
                            Label("\r\n                                        AIAG-VDA form\r\n                                    "));
                    }
                    if (navigationPermissions?.VisibilityDefinedActions ?? false)
                    {
                        AddNavItem(content, 177, "nav-item", "nav-link", "fmea/" + fmeaId + "/actions",
                            Label("\r\n                                        Defined actions\r\n                                    "));
                    }
                    if (navigationPermissions?.VisibilityFmeaSmart ?? false)
                    {
                        // AddComingSoonItem writes a whole disabled item as a single markup frame,
                        // so it takes one sequence number and needs no region.
                        AddComingSoonItem(content, 185, "Ishikawa");
                    }
                    if (navigationPermissions?.VisibilityFmeaSmart ?? false)
                    {
                        AddComingSoonItem(content, 186, "Control Plan");
                    }
                    if (navigationPermissions?.VisibilityFmeaSmart ?? false)
                    {
                        AddComingSoonItem(content, 187, "Dashboard");
                    }
                    if (navigationPermissions?.VisibilityParameter ?? false)
                    {
                        AddNavItem(content, 188, "nav-item", "nav-link", "fmea/" + fmeaId + "/parameter",
                            Label("\r\n                                        Parameter\r\n                                    "));
                    }
                }));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Returns true if any of the six listed flags is set; a null navigationPermissions counts
        /// as all false.
        /// </summary>
        private bool HasAdministrationEntries()
        {
            return (navigationPermissions?.VisibilityCompany ?? false)
                || (navigationPermissions?.VisibilityRoles ?? false)
                || (navigationPermissions?.VisibilityUser ?? false)
                || (navigationPermissions?.VisibilityBusinessCards ?? false)
                || (navigationPermissions?.VisibilityTranslations ?? false)
                || (navigationPermissions?.VisibilityRole ?? false);
        }

        /// <summary>
        /// Wraps the item in a region so its internal sequence numbers 0–6 don't clash with the
        /// caller's. The caller's sequence must still be unique and stable at that call site. When
        /// itemClass is null, frame 1 is skipped, which is allowed because sequence numbers need
        /// only increase.
        /// </summary>
        private static void AddNavItem(RenderTreeBuilder builder, int sequence, string? itemClass, string linkClass, string href, RenderFragment childContent)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "li");
            if (itemClass != null)
            {
                builder.AddAttribute(1, "class", itemClass);
            }
            builder.AddAttribute(2, Scope);
            builder.OpenComponent<NavLink>(3);
            builder.AddComponentParameter(4, "class", linkClass);
            builder.AddComponentParameter(5, "href", href);
            // childContent is passed as NavLink's ChildContent, so the caller decides whether the
            // label is raw markup (Label) or encoded text (Text).
            builder.AddAttribute(6, "ChildContent", childContent);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// text is concatenated into raw markup without encoding, so it must already be
        /// markup-safe; the callers here pass fixed literals.
        /// </summary>
        private static void AddComingSoonItem(RenderTreeBuilder builder, int sequence, string text)
        {
            builder.AddMarkupContent(sequence,
                "<li class=\"nav-item\" b-evkkraq57p><a class=\"nav-link disabled\" href=\"#\" tabindex=\"-1\" aria-disabled=\"true\" title=\"Coming soon\" b-evkkraq57p>\r\n                                        "
                + text
                + "\r\n                                    </a></li>");
        }

        /// <summary>
        /// Inserts its argument as raw markup, which lets callers embed tags such as the Login
        /// button's icon.
        /// </summary>
        private static RenderFragment Label(string markup) => content => content.AddMarkupContent(0, markup);

        private static RenderFragment Text(string text) => content => content.AddContent(0, text);

        /// <summary>
        /// The first render can happen while InitializeAsync is still pending, and the framework
        /// renders again once this task completes, so permission-gated links appear then.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // Seeds currentUrl from the full URI so the logout form has a ReturnUrl before any
            // LocationChanged event fires.
            currentUrl = NavigationManager.ToBaseRelativePath(NavigationManager.Uri);
            NavigationManager.LocationChanged += OnLocationChanged;

            // Each component instance builds its own NavigationPermissions from the injected
            // service, and its flags are read by the render fragments above.
            navigationPermissions = new NavigationPermissions(PermissionService);
            await navigationPermissions.InitializeAsync();
        }

        private void OnLocationChanged(object? sender, LocationChangedEventArgs e)
        {
            currentUrl = NavigationManager.ToBaseRelativePath(e.Location);
            // The handler can fire outside a render, so StateHasChanged is needed for the
            // ReturnUrl and the FMEA sub-menu to reflect the new page.
            StateHasChanged();
        }

        /// <summary>
        /// Detaches the handler so the NavigationManager no longer holds this component or calls
        /// StateHasChanged on it after disposal.
        /// </summary>
        public void Dispose()
        {
            NavigationManager.LocationChanged -= OnLocationChanged;
        }

        /// <summary>
        /// Looks only at the absolute path, so query and fragment are ignored. For
        /// "/fmea/42/smart", Split gives ["", "fmea", "42", "smart"] and segments[2] is "42", which
        /// parses, so it returns true with fmeaId "42". For "/fmea/actions" the segment fails
        /// int.TryParse, and for "/fmea/" it is empty, so both return false.
        /// </summary>
        private bool IsFmeaPageWithId(out string fmeaId)
        {
            // fmeaId is meaningful only when the method returns true; on false it stays null
            // despite the non-nullable type.
            fmeaId = null!;
            var currentPath = new Uri(NavigationManager.Uri).AbsolutePath;


            if (currentPath.StartsWith("/fmea/"))
            {
                var segments = currentPath.Split('/');
                // The length check guards the index. The numeric test keeps fixed routes such as
                // fmea/actions from being taken as an FMEA id.
                if (segments.Length > 2 && !string.IsNullOrWhiteSpace(segments[2]) && int.TryParse(segments[2], out _))
                {
                    fmeaId = segments[2];
                    return true;
                }
            }

            return false;
        }

    }

}
