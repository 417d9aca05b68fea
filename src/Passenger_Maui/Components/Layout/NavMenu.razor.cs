/*
 * Renders the app's navigation as a top bar and a sliding side panel, and keeps the panel's open
 * or closed state in sync with script code. The collapseNavMenu flag drives two computed CSS class
 * strings that the render tree reads on every render. The burger button and the panel itself flip
 * that flag through ToggleNavMenu. Script code can only force the panel shut, through ClosePanel,
 * after the first render has passed it a reference to this component. The items shown in the panel
 * depend on IsAuth, and their labels come from Content.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Maui.Controls;
using Microsoft.JSInterop;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace Passenger_Maui.Components.Layout
{
    public class NavMenu : LayoutBase
    {
        /// <summary>
        /// Scoping attribute added to every element this component emits. The same value appears
        /// inline in the style block and in the static markup, so all of them must change together.
        /// </summary>
        private const string Scope = "b-g471ouyj1x";

        /// <summary>
        /// Starts true, so the panel is first rendered closed. Only ToggleNavMenu and ClosePanel
        /// change it.
        /// </summary>
        private bool collapseNavMenu = true;

        /// <summary>
        /// With the panel open this yields "change", so the right-side div's class becomes
        /// "container-menu right-side change". Collapsed, it leaves a trailing space and adds no
        /// class.
        /// </summary>
        private string change_icon_menu => collapseNavMenu ? "" : "change";
        /// <summary>
        /// Initially evaluates to "collapsed", giving the panel the class "sidebar-left collapsed".
        /// Opening the panel leaves just "sidebar-left ".
        /// </summary>
        private string NavMenuCssClass => collapseNavMenu ? "collapsed" : "";

        /// <summary>
        /// Created once on first render and handed to script. It is kept so DisposeAsync can
        /// release it; it stays null when JsRuntime was unavailable.
        /// </summary>
        private DotNetObjectReference<NavMenu>? dotNetReference;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<style b-g471ouyj1x>\r\n    .countly {\r\n        margin-top: -8px !important;\r\n        font-size: 12px;\r\n        padding-left: 5px;\r\n        padding-right: 5px;\r\n        position: absolute;\r\n        margin-left: -10px !important;\r\n    }\r\n</style>\r\n");

            // Top bar with page shortcuts and the menu toggle
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "top-row navbar navbar-dark");
            builder.AddAttribute(3, Scope);
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "container-fluid");
            builder.AddAttribute(6, Scope);
            builder.AddMarkupContent(7, "<div class=\"container-menu left-side\" b-g471ouyj1x><a href=\"javascript:\" id=\"prev-slide\" class=\"hidden\" b-g471ouyj1x><i class=\"fa-solid fa-arrow-left w3-text-orange\" b-g471ouyj1x></i></a>\r\n            <a href=\"javascript:\" id=\"page-new-order\" class=\"hidden\" b-g471ouyj1x><i class=\"fa-regular fa-location-arrow  w3-text-orange\" b-g471ouyj1x></i></a>\r\n            <a href=\"javascript:\" id=\"page-active-orders\" class=\"hidden\" b-g471ouyj1x><i class=\"fa-regular fa-rectangle-list w3-text-orange\" b-g471ouyj1x></i></a>\r\n            <a href=\"javascript:\" id=\"page-just-in-time\" class=\"hidden\" b-g471ouyj1x><i class=\"fa-solid fa-user-clock w3-text-orange\" b-g471ouyj1x></i></a>\r\n            <a href=\"javascript:\" id=\"page-history\" class=\"hidden\" b-g471ouyj1x><i class=\"fa-solid fa-clock-rotate-left w3-text-orange\" b-g471ouyj1x></i></a></div>\r\n        <span class=\"navbar-brand\" b-g471ouyj1x></span>\r\n        ");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "container-menu right-side " + change_icon_menu);
            builder.AddAttribute(10, Scope);
            builder.OpenElement(11, "a");
            builder.AddAttribute(12, "href", "javascript:");
            builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleNavMenu));
            builder.AddAttribute(14, Scope);
            builder.AddMarkupContent(15, "<div class=\"bar1 w3-orange\" b-g471ouyj1x></div>\r\n                <div class=\"bar2 w3-orange\" b-g471ouyj1x></div>\r\n                <div class=\"bar3 w3-orange\" b-g471ouyj1x></div>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(16, "\r\n\r\n");

            // Side panel
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "id", "sidebar-left");
            builder.AddAttribute(19, "class", "sidebar-left " + NavMenuCssClass);
            // Clicks bubble up from the nav links inside the panel, so choosing any item also
            // toggles the panel shut.
            builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleNavMenu));
            builder.AddAttribute(21, Scope);
            builder.OpenElement(22, "nav");
            builder.AddAttribute(23, "class", "flex-column");
            builder.AddAttribute(24, Scope);

            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "nav-item text-center company-title  w3-orange");
            builder.AddAttribute(27, Scope);
            builder.OpenElement(28, "b");
            builder.AddAttribute(29, Scope);
            builder.AddContent(30, Content?.title);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(31, "\r\n        ");

            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "nav-item px-3 text-center");
            builder.AddAttribute(34, Scope);
            builder.OpenElement(35, "img");
            builder.AddAttribute(36, "src", Content?.logo);
            builder.AddAttribute(37, "style", "max-width:100px");
            builder.AddAttribute(38, Scope);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(39, "\r\n        <hr b-g471ouyj1x>");

            if (IsAuth == true)
            {
                // The first four items pass a plain string as onclick, which reaches the HTML
                // element as a script handler calling NavClick with index 0 to 3. Blazor does not
                // handle these clicks.
                AddNavItem(builder, 40, "nav-item px-3", "nav-link nav-link-new-order w3-text-orange", "NavClick(this, 0)",
                    "<i class=\"fa-solid fa-plus w3-orange\" b-g471ouyj1x></i>", null, Content?.new_order);
                builder.AddMarkupContent(41, "\r\n            ");
                AddNavItem(builder, 42, "nav-item px-3", "nav-link nav-link-active-orders w3-text-orange", "NavClick(this, 1)",
                    "<i class=\"fa-regular fa-rectangle-list w3-orange\" b-g471ouyj1x></i>", null, Content?.active_orders);
                builder.AddMarkupContent(43, "\r\n            ");
                // This is the only item given a badge; its initial text is "-".
                AddNavItem(builder, 44, "options-just-in-time nav-item px-3", "nav-link nav-link-booked w3-text-orange", "NavClick(this, 2)",
                    "<i class=\"fa-solid fa-user-clock w3-orange\" b-g471ouyj1x></i>", "<span class=\"w3-badge w3-red countly\" b-g471ouyj1x>-</span>", Content?.delayed_orders);
                builder.AddMarkupContent(45, "\r\n            ");
                AddNavItem(builder, 46, "nav-item px-3", "nav-link nav-link-history w3-text-orange", "NavClick(this, 3)",
                    "<i class=\"fa-solid fa-clock-rotate-left w3-orange\" b-g471ouyj1x></i>", null, Content?.history);
                builder.AddMarkupContent(47, "\r\n            <hr b-g471ouyj1x>");
                // Sign-out is the only item wired to a .NET callback, and it appears in both
                // branches. It uses sequence 48 here and 49 below so the two branches keep
                // distinct sequence numbers.
                AddNavItem(builder, 48, "nav-item px-3", "nav-link nav-link-sign-out w3-text-orange", EventCallback.Factory.Create<MouseEventArgs>(this, Quit),
                    "<i class=\"fa-solid fa-right-from-bracket w3-orange\" b-g471ouyj1x></i>", null, Content?.sign_out);
            }
            else if (IsAuth == false)
            {
                AddNavItem(builder, 49, "nav-item px-3", "nav-link nav-link-sign-out w3-text-orange", EventCallback.Factory.Create<MouseEventArgs>(this, Quit),
                    "<i class=\"fa-solid fa-right-from-bracket w3-orange\" b-g471ouyj1x></i>", null, Content?.sign_out);
            }

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Each call opens a region at the caller's sequence number. The inner sequence numbers 0
        /// to 12 can then repeat across calls without clashing in the diff.
        /// </summary>
        private void AddNavItem(RenderTreeBuilder builder, int sequence, string itemClass, string linkClass, object onclick, string iconMarkup, string badgeMarkup, object text)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", itemClass);
            builder.AddAttribute(2, Scope);
            builder.OpenComponent<NavLink>(3);
            builder.AddComponentParameter(4, "class", linkClass);
            // Typed as object because callers pass either a script string or an EventCallback.
            // NavLink forwards it as an ordinary attribute.
            builder.AddComponentParameter(5, "onclick", onclick);
            builder.AddComponentParameter(6, "href", "javascript:");
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(content =>
            {
                content.AddMarkupContent(8, iconMarkup);
                // A null badge adds nothing, so only the icon and the label span are rendered.
                if (badgeMarkup != null)
                    content.AddMarkupContent(9, badgeMarkup);
                content.OpenElement(10, "span");
                content.AddAttribute(11, Scope);
                content.AddContent(12, text);
                content.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // The base class runs first, so any setup it performs on first render happens before
            // the reference is handed out.
            await base.OnAfterRenderAsync(firstRender);

            if (firstRender && JsRuntime is not null)
            {
                // Registered only on the first render, so script holds a single reference for the
                // component's lifetime.
                dotNetReference = DotNetObjectReference.Create(this);
                await JsRuntime.InvokeVoidAsync("GLOBAL.SetDotnetReference", dotNetReference);
            }
        }

        private void ToggleNavMenu()
        {
            collapseNavMenu = !collapseNavMenu;
            // The script call is started but not awaited, and its bool result is ignored.
            JsRuntime?.InvokeAsync<bool>("initSwipe");
        }

        /// <summary>
        /// Called from script through the reference registered in OnAfterRenderAsync. It sets the
        /// flag to true rather than flipping it, so calling it when the panel is already closed
        /// leaves the panel closed.
        /// </summary>
        [JSInvokable]
        public async Task ClosePanel()
        {
            await Task.Run(() => {
                collapseNavMenu = true;
                // The flag is set on a pool thread, so the re-render is marshalled back onto the
                // component's dispatcher through InvokeAsync.
                InvokeAsync(StateHasChanged);
            });
        }

        /// <summary>
        /// Runs the script sign-out before quitting, so the sign-out gets a chance to run before
        /// the app closes. When JsRuntime is null the sign-out is skipped and the app still quits.
        /// </summary>
        private async void Quit()
        {
            if (JsRuntime is not null)
                await JsRuntime.InvokeVoidAsync("functions.SignOut");

            Microsoft.Maui.Controls.Application.Current?.Quit();
        }

        public override async ValueTask DisposeAsync()
        {
            // Releasing the reference before base disposal stops script from calling ClosePanel on
            // a disposed component. When no reference was created this does nothing.
            dotNetReference?.Dispose();
            await base.DisposeAsync();
        }
    }
}
