/*
 * Once a component first renders, loads a JavaScript module, reads the sign-in and active-order
 * flags from script, fetches localized text as JSON into Content, and re-renders once. The module
 * reference is released in DisposeAsync.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using Passenger_Maui.Models;
using System.Globalization;

namespace Passenger_Maui.Components.Layout;

public class LayoutBase : LayoutComponentBase, IAsyncDisposable
{
    [Inject]
    public IJSRuntime? JsRuntime { get; set; }

    [Inject]
    public NavigationManager? NavManager { get; set; }

    [Parameter]
    public bool? IsAuth { get; set; }

    [Parameter]
    public bool HasActiveOrder { get; set; }

    public LanguageContent? Content { get; set; }

    private IJSObjectReference? module;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);

        if (firstRender)
        {
            if (JsRuntime != null)
            {
                // The module reference is used only by DisposeAsync; the calls after this go
                // through JsRuntime.
                module = await JsRuntime.InvokeAsync<IJSObjectReference>("import", "/js/firebase-set.js");
                IsAuth = await JsRuntime.InvokeAsync<bool>("functions.isAuth");
                HasActiveOrder = await JsRuntime.InvokeAsync<bool>("functions.hasActiveOrder");
                // Culture bg-BG, or no current culture, gives 0; any other culture gives 1, e.g.
                // en-US gives 1.
                int currentLanguage = CultureInfo.CurrentCulture == null || CultureInfo.CurrentCulture.Name == "bg-BG" ? 0 : 1;
                string content = await JsRuntime.InvokeAsync<string>("getLanguageContent", currentLanguage);

                if (!String.IsNullOrEmpty(content))
                {
                    // A null or empty reply leaves Content null, so bound labels render empty.
                    Content = JsonConvert.DeserializeObject<LanguageContent>(content);
                }
                StateHasChanged();
            }
        }
    }

    public virtual async ValueTask DisposeAsync()
    {
        if (module is not null)
            await module.DisposeAsync();
    }
}
