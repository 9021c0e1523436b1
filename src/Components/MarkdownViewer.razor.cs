using Markdig;
using Microsoft.AspNetCore.Components;

namespace Shared.Rcl.Components;

/// <summary>
/// Shows markdown text as HTML, with an optional Edit button that raises OnEdit.
/// </summary>
public partial class MarkdownViewer
{
    /// <summary>
    /// Raw HTML in the text is shown as text, so notes cannot inject markup into the page.
    /// </summary>
    private static readonly MarkdownPipeline Pipeline = new MarkdownPipelineBuilder().DisableHtml().Build();

    [Parameter]
    public string? Value { get; set; }

    [Parameter]
    public bool ShowEditButton { get; set; }

    [Parameter]
    public EventCallback OnEdit { get; set; }

    [Parameter]
    public string TestIdPrefix { get; set; } = "markdown";

    private MarkupString Html => new(Markdown.ToHtml(Value ?? string.Empty, Pipeline));
}
