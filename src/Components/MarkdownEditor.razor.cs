using Microsoft.AspNetCore.Components;

namespace Shared.Rcl.Components;

/// <summary>
/// A textarea for markdown text, bound through Value and ValueChanged on every keystroke, with
/// optional Save and Cancel buttons.
/// </summary>
public partial class MarkdownEditor
{
    [Parameter]
    public string? Value { get; set; }

    [Parameter]
    public EventCallback<string?> ValueChanged { get; set; }

    [Parameter]
    public bool ShowActionButtons { get; set; }

    [Parameter]
    public EventCallback OnSave { get; set; }

    [Parameter]
    public EventCallback OnCancel { get; set; }

    [Parameter]
    public string TestIdPrefix { get; set; } = "markdown";

    private Task OnInput(ChangeEventArgs e) => ValueChanged.InvokeAsync(e.Value?.ToString());
}
