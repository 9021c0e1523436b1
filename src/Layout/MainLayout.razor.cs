/*
 * Application shell that every routed page is drawn inside. It renders a header with a brand link
 * and a navigation bar, then a main region that hosts the current page's content. Each navigation
 * entry is a NavLink whose active styling depends on how its href matches the browser's current
 * address. The data-testid attributes give each region and link a fixed selector that does not
 * depend on text or styling.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;

namespace Shared.Rcl.Layout;

public class MainLayout : LayoutComponentBase
{
    /// <summary>
    /// Blazor's diff pairs frames across renders by these literal sequence numbers, so any frame
    /// added here needs its own fixed number, not one computed at runtime.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // The root wrapper carries the page-wide dark theme and font, so every page inherits them
        // without setting its own.
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "min-h-screen bg-zinc-950 text-zinc-200 font-mono");
        __builder.AddAttribute(2, "data-testid", "app-root");
        __builder.AddAttribute(3, "b-4a3t9ngxf6");
        // The header lays out brand and navigation at opposite ends through flex justify-between.
        __builder.OpenElement(4, "header");
        __builder.AddAttribute(5, "class", "flex items-center justify-between p-4 border-b border-zinc-800 bg-zinc-900");
        __builder.AddAttribute(6, "data-testid", "app-header");
        __builder.AddAttribute(7, "b-4a3t9ngxf6");
        __builder.OpenComponent<NavLink>(8);
        // Like Home, the brand link needs NavLinkMatch.All, or its empty href marks it active on every page.
        __builder.AddComponentParameter(9, "href", "");
        __builder.AddComponentParameter(90, "Match", NavLinkMatch.All);
        __builder.AddComponentParameter(10, "data-testid", "brand-link");
        __builder.AddComponentParameter(11, "class", "hover:text-emerald-400");
        // NavLink adds ActiveClass to the regular class when its href matches the current address,
        // which lets the brand turn emerald on the root page.
        __builder.AddComponentParameter(12, "ActiveClass", "text-emerald-400 font-semibold");
        __builder.AddAttribute(13, "ChildContent", (RenderFragment)(__builder2 =>
        {
            // Brand content is a row holding the product name and a small label, all wrapped
            // inside the link so the whole block is clickable.
            __builder2.OpenElement(14, "div");
            __builder2.AddAttribute(15, "class", "flex items-center gap-3");
            __builder2.AddAttribute(16, "data-testid", "brand-text");
            __builder2.AddAttribute(17, "b-4a3t9ngxf6");
            __builder2.AddMarkupContent(18, "<span class=\"text-xl font-bold text-emerald-400 tracking-wider\" b-4a3t9ngxf6>\n                    rackpeek\n                </span>\n\n                ");
            __builder2.OpenElement(19, "span");
            __builder2.AddAttribute(20, "class", "text-[10px]\n                     text-zinc-500\n                     tracking-wide");
            __builder2.AddAttribute(21, "b-4a3t9ngxf6");
            // The label is literal text in the markup, so changing it means editing this line.
            __builder2.AddContent(22, "v1.0.0");
            __builder2.CloseElement();
            __builder2.CloseElement();
        }));
        __builder.CloseComponent();
        __builder.AddMarkupContent(23, "\n\n        ");
        // Links other than Home use the default prefix matching, so each one stays highlighted on
        // any address that begins with its href.
        __builder.OpenElement(24, "nav");
        __builder.AddAttribute(25, "class", "space-x-6 text-sm");
        __builder.AddAttribute(26, "data-testid", "main-nav");
        __builder.AddAttribute(27, "b-4a3t9ngxf6");
        // Home shares the empty href with the brand link and needs the same full match to light up
        // only on the root address.
        __builder.OpenComponent<NavLink>(28);
        __builder.AddComponentParameter(29, "href", "");
        __builder.AddComponentParameter(30, "Match", NavLinkMatch.All);
        __builder.AddComponentParameter(31, "data-testid", "nav-home");
        __builder.AddComponentParameter(32, "class", "hover:text-emerald-400");
        __builder.AddComponentParameter(33, "ActiveClass", "text-emerald-400 font-semibold");
        __builder.AddAttribute(34, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.AddMarkupContent(35, "\n                Home\n            ");
        }));
        __builder.CloseComponent();
        __builder.AddMarkupContent(36, "\n\n            ");
        // The href is relative, so NavLink resolves it against the app's base address; "cli"
        // reaches the page routed at /cli.
        __builder.OpenComponent<NavLink>(37);
        __builder.AddComponentParameter(38, "href", "cli");
        __builder.AddComponentParameter(39, "class", "hover:text-emerald-400");
        __builder.AddComponentParameter(40, "ActiveClass", "text-emerald-400 font-semibold");
        __builder.AddComponentParameter(41, "data-testid", "nav-cli");
        __builder.AddAttribute(42, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.AddMarkupContent(43, "\n                CLI\n            ");
        }));
        __builder.CloseComponent();
        __builder.AddMarkupContent(44, "\n\n            ");
        __builder.OpenComponent<NavLink>(45);
        // With prefix matching, "yaml" is active on /yaml and on any deeper path under it.
        __builder.AddComponentParameter(46, "href", "yaml");
        __builder.AddComponentParameter(47, "class", "hover:text-emerald-400");
        __builder.AddComponentParameter(48, "ActiveClass", "text-emerald-400 font-semibold");
        __builder.AddComponentParameter(49, "data-testid", "nav-yaml");
        __builder.AddAttribute(50, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.AddMarkupContent(51, "\n                Yaml\n            ");
        }));
        __builder.CloseComponent();
        __builder.AddMarkupContent(52, "\n\n            ");
        __builder.OpenComponent<NavLink>(53);
        // Because the href includes "tree", the Hardware entry is active on hardware/tree and its
        // subpaths but not on another page such as hardware/other.
        __builder.AddComponentParameter(54, "href", "hardware/tree");
        __builder.AddComponentParameter(55, "class", "hover:text-emerald-400");
        __builder.AddComponentParameter(56, "ActiveClass", "text-emerald-400 font-semibold");
        __builder.AddComponentParameter(57, "data-testid", "nav-hardware");
        __builder.AddAttribute(58, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.AddMarkupContent(59, "\n                Hardware\n            ");
        }));
        __builder.CloseComponent();
        __builder.AddMarkupContent(60, "\n\n            ");
        __builder.OpenComponent<NavLink>(61);
        // Likewise only addresses under systems/list highlight Systems.
        __builder.AddComponentParameter(62, "href", "systems/list");
        __builder.AddComponentParameter(63, "class", "hover:text-emerald-400");
        __builder.AddComponentParameter(64, "ActiveClass", "text-emerald-400 font-semibold");
        __builder.AddComponentParameter(65, "data-testid", "nav-systems");
        __builder.AddAttribute(66, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.AddMarkupContent(67, "\n                Systems\n            ");
        }));
        __builder.CloseComponent();
        __builder.AddMarkupContent(68, "\n\n            ");
        __builder.OpenComponent<NavLink>(69);
        // Services follows the same rule, under services/list.
        __builder.AddComponentParameter(70, "href", "services/list");
        __builder.AddComponentParameter(71, "class", "hover:text-emerald-400");
        __builder.AddComponentParameter(72, "ActiveClass", "text-emerald-400 font-semibold");
        __builder.AddComponentParameter(73, "data-testid", "nav-services");
        __builder.AddAttribute(74, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.AddMarkupContent(75, "\n                Services\n            ");
        }));
        __builder.CloseComponent();
        __builder.AddMarkupContent(76, "\n\n            ");
        __builder.OpenComponent<NavLink>(77);
        __builder.AddComponentParameter(78, "href", "docs");
        __builder.AddComponentParameter(79, "class", "hover:text-emerald-400");
        __builder.AddComponentParameter(80, "ActiveClass", "text-emerald-400 font-semibold");
        __builder.AddComponentParameter(81, "data-testid", "nav-docs");
        __builder.AddAttribute(82, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.AddMarkupContent(83, "\n                Docs\n            ");
        }));
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.CloseElement();
        // The markup strings hold only whitespace that the template kept between elements; they
        // change nothing visible.
        __builder.AddMarkupContent(84, "\n\n    ");
        __builder.OpenElement(85, "main");
        __builder.AddAttribute(86, "class", "p-6");
        __builder.AddAttribute(87, "data-testid", "page-content");
        __builder.AddAttribute(88, "b-4a3t9ngxf6");
        // Body is the routed page's render fragment, drawn inside main so every page sits below
        // the header with shared padding.
        __builder.AddContent(89, Body);
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
