/*
 * Builds the passenger page by hand with RenderTreeBuilder: a page_wrapper holding the order form
 * and summary slides, three order lists, the phone sign-in forms and the map, then a footer of
 * slideshow buttons. Most elements start hidden and carry only ids and classes, and the single C#
 * event handler sits on the options button. Labels come from the inherited Content, which is null
 * on the first render and filled in by LayoutBase afterwards, so text appears on the next render.
 * After the first render the page asks script to show a section chosen from IsAuth and
 * HasActiveOrder.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Passenger_Maui.Components.Layout;

namespace Passenger_Maui.Components.Pages;

[Route("/")]
[Route("/index")]
[Layout(typeof(MainLayout))]
public class Index : LayoutBase
{
    /// <summary>
    /// Emitted as the page's first markup. page_wrapper becomes a full-size flex column whose first
    /// three element children grow in the ratio 5:15:2, and the second gets a light background. The
    /// rules select by position, so adding or reordering elements inside page_wrapper changes which
    /// child each rule sizes.
    /// </summary>
    private const string PageStyle =
        "<style>\r\n    .page_wrapper {\r\n        display: flex;\r\n        flex-direction: column;\r\n        height: 100%;\r\n        width: 100%;\r\n    }\r\n\r\n" +
        "        .page_wrapper > div:nth-child(1) {\r\n            flex-grow: 5;\r\n        }\r\n\r\n" +
        "        .page_wrapper > div:nth-child(2) {\r\n            background-color: aliceblue;\r\n            flex-grow: 15;\r\n        }\r\n\r\n" +
        "        .page_wrapper > div:nth-child(3) {\r\n            flex-grow: 2;\r\n        }\r\n</style>\r\n";

    /// <summary>
    /// A 64-pixel inline SVG inside a div with id icon-center-map that starts with the hidden
    /// class. BuildRenderTree places it in the map block, next to the map container.
    /// </summary>
    private const string CenterMapIcon =
        "<div id=\"icon-center-map\" class=\"hidden\"><svg height=\"64px\" width=\"64px\" class=\"shadow\" version=\"1.1\" xmlns=\"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" viewBox=\"0 0 474.27 474.27\" xml:space=\"preserve\"><g><g><path d=\"M237.135,474.27c130.968,0,237.135-106.167,237.135-237.135S368.103,0,237.135,0\r\n" +
        "\t\t\t                S0,106.167,0,237.135S106.167,474.27,237.135,474.27z M60.639,200.556C75.197,130.212,130.87,74.742,201.32,60.485v65.557h73.157\r\n" +
        "\t\t\t                V60.81c69.727,14.753,124.7,69.914,139.161,139.746h-66.167v73.157h66.167c-14.453,69.833-69.434,124.993-139.161,139.746v-65.232\r\n" +
        "\t\t\t                H201.32v65.557c-70.45-14.266-126.123-69.727-140.681-140.072h66.167v-73.157H60.639z\"></path>\r\n" +
        "                            <circle cx=\"239.842\" cy=\"237.135\" r=\"18.964\"></circle></g></g></svg></div>\r\n        ";

    /// <summary>
    /// Sequence numbers are fixed literals that rise in source order. Blazor matches frames across
    /// renders by these numbers, so each call keeps its own number and a new call needs one not
    /// used elsewhere in this method. Indentation does not show nesting, so count each OpenElement
    /// against its CloseElement when editing.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, PageStyle);

        // page_wrapper gets six element children in this order: the order form, the active,
        // delayed and history lists, the sign-in block and the map.
        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "page_wrapper");

        // order form
        builder.OpenElement(3, "div");
        // w3-hide keeps the order form hidden, and nothing in this class removes it.
        builder.AddAttribute(4, "class", "header_wrapper box-shadow-bottom w3-hide");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "id", "order_form");
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "id", "form_panel");
        builder.AddAttribute(9, "class", "panel");
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "slideshow-container");
        // Slide header: an empty label and three step dots, one for each of the three mySlides
        // entries that follow.
        builder.AddMarkupContent(12, "<div class=\"title\"><label></label>\r\n                        <div class=\"step-indicator\"><span class=\"dot w3-orange\"></span>\r\n                            <span class=\"dot w3-orange\"></span>\r\n                            <span class=\"dot w3-orange\"></span></div></div>\r\n                    ");
        // Parts that bind no Content are written as raw markup strings, which Blazor inserts as
        // single blocks instead of tracking their inner elements.
        builder.AddMarkupContent(13, "<div class=\"mySlides\"><ul id=\"list_from\" class=\"w3-ul box-shadow-bottom w3-hide\"></ul>\r\n\r\n                        <button class=\"btn btn-link w3-text-orange close\" type=\"button\"><i class=\"fa-solid fa-xmark\"></i></button>\r\n                        <textarea class=\"w3-input close\" id=\"from\" autocomplete=\"new-password\" spellcheck=\"false\"></textarea></div>\r\n                    ");

        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "mySlides");
        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "id", "wrapper_to");
        builder.AddMarkupContent(18, "<ul id=\"list_to\" class=\"w3-ul box-shadow-bottom w3-hide\"></ul>\r\n                            ");
        builder.AddMarkupContent(19, "<button class=\"btn btn-link w3-text-orange close\" type=\"button\"><i class=\"fa-solid fa-xmark\"></i></button>\r\n                            <textarea class=\"w3-input close\" id=\"to\" autocomplete=\"new-password\" spellcheck=\"false\"></textarea>\r\n\r\n                            ");
        builder.OpenElement(20, "div");
        builder.OpenElement(21, "label");
        builder.AddAttribute(22, "for", "discription");
        // While Content is unset this yields null, and AddContent renders null as no text, so the
        // label reads only ":" until the language text loads.
        builder.AddContent(23, Content?.additional_info);
        builder.AddContent(24, ":");
        builder.CloseElement();
        // The label's for value above matches this textarea's id, spelled discription in both
        // places, so renaming one breaks the link between them.
        builder.AddMarkupContent(25, "\r\n                                <textarea class=\"w3-input\" id=\"discription\" autocomplete=\"new-password\" rows=\"1\" spellcheck=\"false\"></textarea>");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(26, "\r\n                    ");

        // order summary
        builder.OpenElement(27, "div");
        builder.AddAttribute(28, "class", "mySlides");
        builder.AddAttribute(29, "id", "pre-order");
        builder.OpenElement(30, "div");
        builder.AddAttribute(31, "class", "w3-row");
        builder.OpenElement(32, "div");
        builder.AddAttribute(33, "class", "alt-bg-color");
        builder.OpenElement(34, "p");
        builder.AddContent(35, Content?.from);
        // Each summary line is a localized label followed by ": " and an empty span, and this
        // class never writes into that span.
        builder.AddMarkupContent(36, ": <span></span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(37, "\r\n                            ");
        builder.OpenElement(38, "div");
        builder.AddAttribute(39, "id", "content_to");
        builder.OpenElement(40, "p");
        builder.AddContent(41, Content?.to);
        builder.AddMarkupContent(42, ":  <span></span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(43, "\r\n                            ");
        builder.OpenElement(44, "div");
        // Carries the hidden class, like the four option paragraphs below, while the from and to
        // lines carry none.
        builder.AddAttribute(45, "class", "alt-bg-color hidden");
        builder.OpenElement(46, "p");
        builder.AddContent(47, Content?.additional_info);
        builder.AddMarkupContent(48, ": <span></span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(49, "\r\n                            ");
        builder.OpenElement(50, "div");
        builder.OpenElement(51, "div");
        builder.AddAttribute(52, "class", "w3-row");
        builder.AddAttribute(53, "id", "wrapper_options_set");
        builder.OpenElement(54, "p");
        builder.AddAttribute(55, "class", "w3-half hidden");
        builder.AddContent(56, Content?.features);
        builder.AddMarkupContent(57, ": <i class=\"fa-solid fa-check\"></i>");
        builder.CloseElement();
        builder.AddMarkupContent(58, "\r\n                                    ");
        builder.OpenElement(59, "p");
        builder.AddAttribute(60, "class", "w3-half hidden");
        builder.AddContent(61, Content?.delayed_orders);
        builder.AddMarkupContent(62, ": <span></span>");
        builder.CloseElement();
        builder.AddMarkupContent(63, "\r\n                                    ");
        builder.OpenElement(64, "p");
        builder.AddAttribute(65, "class", "w3-half hidden");
        builder.AddContent(66, Content?.num_taxies);
        builder.AddMarkupContent(67, ": <span></span>");
        builder.CloseElement();
        builder.AddMarkupContent(68, "\r\n                                    ");
        builder.OpenElement(69, "p");
        builder.AddAttribute(70, "class", "w3-half hidden");
        builder.AddContent(71, Content?.hurring);
        builder.AddMarkupContent(72, ": <span></span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(73, "\r\n                             ");
        // Starts with w3-hide, and its label text is fixed in the markup rather than taken from
        // Content, so it stays the same whatever language is loaded.
        builder.AddMarkupContent(74, "<div class=\"w3-hide\" id=\"wrapper-order-details\"><label for=\"order-details\">Детайли на поръчката:</label>\r\n                                <textarea class=\"w3-input\" id=\"order-details\" autocomplete=\"new-password\" rows=\"3\" spellcheck=\"false\"></textarea></div>");
        // These six closes end, in order, the w3-row, the pre-order slide, slideshow-container,
        // form_panel, order_form and the order form wrapper.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(75, "\r\n    ");

        // order lists
        builder.AddMarkupContent(76, "<div class=\"header_wrapper box-shadow-bottom w3-hide\"><div id=\"form_panel\" class=\"panel h-100\"><div class=\"w3-ul w3-card-4 h-100\" id=\"active-orders-list\"><div class=\"loading\"><i class=\"fa-solid fa-spinner fa-spin\"></i></div></div></div></div>\r\n    ");
        // All three list wrappers start with w3-hide. The active and history lists start with a
        // spinner item, and this delayed list starts empty.
        builder.AddMarkupContent(77, "<div class=\"header_wrapper w3-hide\"><div id=\"delayed_panel\" class=\"panel\"><ul class=\"w3-ul w3-card-4\" id=\"delayed-orders-list\"></ul></div></div>\r\n    ");
        builder.AddMarkupContent(78, "<div class=\"header_wrapper w3-hide\"><div id=\"history_panel\" class=\"panel h-100\"><ul class=\"w3-ul w3-card-4\" id=\"history-orders-list\"><li class=\"loading\"><i class=\"fa-solid fa-spinner fa-spin\"></i></li></ul></div></div>\r\n    ");

        // sign in
        builder.OpenElement(79, "div");
        // Sign-in block: a loading panel, then the phone form and the verification code form, both
        // hidden at first.
        builder.AddAttribute(80, "class", "header_wrapper w3-hide");
        builder.OpenElement(81, "div");
        builder.AddAttribute(82, "class", "w3-container h-100");
        builder.AddMarkupContent(83, "<div class=\"panel h-100\" id=\"loading-wrapper\"><ul class=\"w3-ul w3-card-4 h-100\"><li class=\"loading\"><i class=\"fa-solid fa-spinner fa-spin\"></i></li></ul></div>\r\n            ");
        builder.OpenElement(84, "div");
        builder.AddAttribute(85, "id", "wrapper_phone_number");
        builder.AddAttribute(86, "class", "w3-hide");
        builder.OpenElement(87, "form");
        builder.AddAttribute(88, "id", "sign-in-form");
        // With a javascript: action, submitting the form runs an empty script, so the browser
        // stays on the page instead of navigating.
        builder.AddAttribute(89, "action", "javascript:");
        builder.AddAttribute(90, "autocomplete", "new-password");
        builder.OpenElement(91, "div");
        builder.AddAttribute(92, "id", "info_confirm_code");
        builder.AddContent(93, Content?.validation_info);
        builder.CloseElement();
        builder.AddMarkupContent(94, "\r\n                    <br>\r\n                    ");
        builder.OpenElement(95, "label");
        builder.AddContent(96, Content?.phone_number);
        builder.AddContent(97, ":");
        builder.CloseElement();
        builder.AddMarkupContent(98, "\r\n                    ");
        builder.OpenElement(99, "div");
        builder.AddAttribute(100, "class", "w3-row");
        builder.OpenElement(101, "div");
        builder.AddAttribute(102, "class", "w3-col s10");
        // The pattern takes a "+" followed by digits, spaces, dashes and brackets; script checks it
        // as the number is typed.
        builder.AddMarkupContent(103, "<input class=\"w3-input\" id=\"phone_number\" type=\"tel\" autocomplete=\"new-password\" spellcheck=\"false\" pattern=\"\\+[0-9\\s\\-\\(\\)]+\">\r\n                            ");
        builder.OpenElement(104, "span");
        builder.AddAttribute(105, "id", "error-msg");
        builder.AddAttribute(106, "class", "hidden red");
        // The phone error message is rendered in advance inside a span with the hidden class.
        builder.AddContent(107, Content?.error_phone_number);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(108, "\r\n                        ");
        // The sign-in button is rendered disabled and this class never enables it, and the loader
        // beside it starts with loader-hidden.
        builder.AddMarkupContent(109, "<div class=\"w3-col s2\"><div id=\"loader-phone\" class=\"loader loader-hidden\"></div>\r\n                            <button disabled class=\"w3-btn w3-orange\" id=\"sign-in-button\" type=\"button\" style=\"display:block\"><i class=\"fa-solid fa-right-to-bracket\"></i></button></div>");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(110, "\r\n            ");
        // Starts with w3-hide, and its verify-code-button is the page's only submit control.
        builder.OpenElement(111, "form");
        builder.AddAttribute(112, "class", "w3-hide");
        builder.AddAttribute(113, "id", "verification-code-form");
        builder.AddAttribute(114, "action", "javascript:");
        builder.OpenElement(115, "label");
        builder.AddAttribute(116, "class", "mdl-textfield__label");
        builder.AddAttribute(117, "for", "verification-code");
        builder.AddContent(118, Content?.enter_validation_code);
        builder.CloseElement();
        builder.AddMarkupContent(119, "\r\n                ");
        builder.OpenElement(120, "div");
        builder.AddAttribute(121, "class", "w3-row");
        builder.AddMarkupContent(122, "<div class=\"w3-col s6\"><input class=\"w3-input\" id=\"verification-code\" type=\"text\" autocomplete=\"new-password\" spellcheck=\"false\"></div>\r\n\r\n                    ");
        builder.OpenElement(123, "div");
        builder.AddAttribute(124, "class", "w3-col s6");
        builder.OpenElement(125, "input");
        builder.AddAttribute(126, "type", "submit");
        builder.AddAttribute(127, "class", "w3-btn w3-orange w-100");
        builder.AddAttribute(128, "id", "verify-code-button");
        // AddAttribute drops a null string value. Until Content loads, this input has no value
        // attribute and the browser shows its default submit caption.
        builder.AddAttribute(129, "value", Content?.validate);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(130, "\r\n                <br><br>\r\n                ");
        builder.OpenElement(131, "div");
        builder.AddAttribute(132, "class", "w3-col s12 text-center");
        builder.OpenElement(133, "a");
        // An href of javascript: keeps the link from navigating when clicked.
        builder.AddAttribute(134, "href", "javascript:");
        builder.AddAttribute(135, "style", "text-decoration: none");
        builder.AddAttribute(136, "id", "cancel-verify-code-button");
        builder.AddContent(137, Content?.new_validation_code);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(138, "\r\n    ");

        // map
        builder.OpenElement(139, "div");
        // The map block starts hidden and holds two icon buttons, the center icon, a search
        // spinner and the mapid container.
        builder.AddAttribute(140, "class", "map_wrapper w3-hide");
        builder.OpenElement(141, "button");
        builder.AddAttribute(142, "id", "route_info");
        // As with value above, a null route_info leaves the button without a title until Content
        // loads.
        builder.AddAttribute(143, "title", Content?.route_info);
        builder.AddAttribute(144, "class", "w3-right w3-orange hidden");
        builder.AddMarkupContent(145, "<i class=\"fa-solid fa-info-circle\"></i>");
        builder.CloseElement();
        builder.AddMarkupContent(146, "\r\n        ");
        builder.OpenElement(147, "button");
        builder.AddAttribute(148, "id", "auto_location");
        builder.AddAttribute(149, "title", Content?.auto_location);
        builder.AddAttribute(150, "class", "w3-right w3-hide");
        builder.AddMarkupContent(151, "<i class=\"fa-solid fa-location-dot\"></i>");
        builder.CloseElement();
        builder.AddMarkupContent(152, "\r\n        ");
        builder.AddMarkupContent(153, CenterMapIcon);
        builder.AddMarkupContent(154, "<div id=\"loader-search-location\" class=\"w3-hide\"><i class=\"fa-solid fa-spinner fa-spin\"></i></div>\r\n        <div id=\"mapid\"></div>");
        builder.CloseElement();
        // This close ends page_wrapper, so the footer that follows is its sibling and is not sized
        // by the PageStyle rules.
        builder.CloseElement();
        builder.AddMarkupContent(155, "\r\n");

        // footer controls
        builder.OpenElement(156, "div");
        // The footer has two slideshow-control groups, home and active_orders, and both start with
        // w3-hide.
        builder.AddAttribute(157, "class", "box-shadow-top footer w3-hide");
        builder.OpenElement(158, "div");
        builder.AddAttribute(159, "class", "slideshow-control home w3-hide");
        builder.OpenElement(160, "div");
        builder.AddAttribute(161, "id", "options-slide");
        builder.OpenElement(162, "button");
        builder.AddAttribute(163, "class", "w3-btn w3-orange w3-block");
        // EventCallback.Factory.Create ties the handler to this component, so Blazor re-renders it
        // after the click. It is the only C# event handler in the render tree.
        builder.AddAttribute(164, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, openOptionsModal));
        builder.AddMarkupContent(165, "<i class=\"fa-solid fa-list invers\"></i>");
        builder.OpenElement(166, "span");
        builder.AddContent(167, Content?.options);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(168, "\r\n        ");
        builder.OpenElement(169, "div");
        builder.AddAttribute(170, "id", "next-slide");
        // Unlike the options button, next-slide, start-slide and the cancel and chat buttons get
        // no onclick here.
        builder.OpenElement(171, "button");
        builder.AddAttribute(172, "class", "w3-btn w3-orange w3-block");
        builder.OpenElement(173, "span");
        builder.AddContent(174, Content?.location_to);
        builder.CloseElement();
        builder.AddMarkupContent(175, "<i class=\"fa-solid fa-chevron-right\"></i>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(176, "\r\n        ");
        builder.OpenElement(177, "div");
        builder.AddAttribute(178, "id", "start-slide");
        builder.OpenElement(179, "button");
        builder.AddAttribute(180, "class", "w3-btn w3-orange w3-block");
        builder.OpenElement(181, "span");
        builder.AddContent(182, Content?.order);
        builder.CloseElement();
        builder.AddMarkupContent(183, "<i class=\"fa-solid fa-taxi\"></i>");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(184, "\r\n    ");
        builder.OpenElement(185, "div");
        // The group for active orders holds a cancel button and a chat button whose wrapper
        // carries the hidden class.
        builder.AddAttribute(186, "class", "slideshow-control active_orders w3-hide");
        builder.OpenElement(187, "div");
        builder.AddAttribute(188, "class", "cancel-order-button");
        builder.OpenElement(189, "button");
        builder.AddAttribute(190, "class", "w3-btn w3-orange w3-block ");
        builder.OpenElement(191, "span");
        builder.AddContent(192, Content?.cancel);
        builder.CloseElement();
        builder.AddMarkupContent(193, "<i class=\"fa-solid fa-xmark\"></i>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(194, "\r\n        ");
        builder.OpenElement(195, "div");
        builder.AddAttribute(196, "class", "chat-order hidden");
        builder.OpenElement(197, "button");
        builder.AddAttribute(198, "class", "w3-btn w3-orange w3-block ");
        builder.OpenElement(199, "span");
        builder.AddContent(200, Content?.message);
        builder.CloseElement();
        builder.AddMarkupContent(201, "<i class=\"fa-solid fa-message\"></i>");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        // Closes the footer, so every OpenElement above now has its CloseElement.
        builder.CloseElement();
    }

    /// <summary>
    /// Called through the EventCallback above. It forwards to the script function openOptionsModal
    /// and does nothing when JsRuntime is null.
    /// </summary>
    private async void openOptionsModal()
    {
        if (JsRuntime != null)
        {
            await JsRuntime.InvokeVoidAsync("openOptionsModal");
        }
    }

    /// <summary>
    /// Runs after every render but acts only on the first. Later renders, including the one from
    /// the base's StateHasChanged, pass false and skip the block.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // The base call must come first, because it awaits the script calls that set IsAuth and
        // HasActiveOrder, which the branch below reads. If it ran after the branch, both would
        // still hold their parameter values.
        await base.OnAfterRenderAsync(firstRender);

        if (firstRender)
        {
            if (JsRuntime != null)
            {
                // Only an explicit true counts as signed in, so any other value takes the else
                // branch. For example, IsAuth true with HasActiveOrder false sends 0, and with
                // HasActiveOrder true it sends 1.
                if (IsAuth == true)
                {
                    await JsRuntime.InvokeVoidAsync("NavigateToSection", HasActiveOrder ? 1 : 0);
                }
                else
                {
                    // When not signed in, 4 is sent whatever HasActiveOrder holds.
                    await JsRuntime.InvokeVoidAsync("NavigateToSection", 4);
                }
            }
        }
    }
}
