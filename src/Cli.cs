/*
 * Page routed at /cli that sets the browser title to "Cli" and renders the console emulator
 * component inside a full-height dark, monospaced container.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Shared.Rcl.Console;

namespace Shared.Rcl;

[Route("/cli")]
public class Cli : ComponentBase
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder2 =>
        {
            __builder2.AddContent(2, "Cli");
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\n\n");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "min-h-screen bg-zinc-950 text-zinc-200 font-mono p-6");
        // No parameters are passed, so the console component runs with its own defaults.
        builder.OpenComponent<ConsoleEmulatorComponent>(6);
        builder.CloseComponent();
        builder.CloseElement();
    }
}
