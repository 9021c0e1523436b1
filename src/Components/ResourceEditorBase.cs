using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using RackPeek.Domain.Resources;

namespace Shared.Rcl.Components;

/// <summary>
/// What the tag and label editors share: the resource, the test id prefix, Enter to add, and the
/// error line that shows a use case's message. The resource held is the stored object, so a
/// change shows on the next render.
/// </summary>
public abstract class ResourceEditorBase<TResource> : ComponentBase where TResource : Resource
{
    [Parameter, EditorRequired]
    public TResource Resource { get; set; } = default!;

    [Parameter]
    public string TestIdPrefix { get; set; } = "resource";

    protected string? Error { get; private set; }

    protected abstract Task AddAsync();

    protected async Task OnKeyDown(KeyboardEventArgs e)
    {
        if (e.Key == "Enter")
            await AddAsync();
    }

    /// <summary>
    /// Runs a use case; when it throws, its message is shown and false returned.
    /// </summary>
    protected async Task<bool> RunAsync(Func<Task> useCase)
    {
        Error = null;
        try
        {
            await useCase();
            return true;
        }
        catch (Exception ex)
        {
            Error = ex.Message;
            return false;
        }
    }
}
