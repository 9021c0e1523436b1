using Microsoft.AspNetCore.Components;

namespace Shared.Rcl.Modals;

/// <summary>
/// The frame of every modal: overlay, panel, title, the modal's fields (ChildContent), the error
/// line and the Delete, Cancel and Submit buttons. Renders nothing while the modal is closed.
/// </summary>
public partial class ModalShell
{
    public const string PrimaryButtonClass = "bg-emerald-600 hover:bg-emerald-500";

    [Parameter, EditorRequired] public ModalBase Modal { get; set; } = null!;

    [Parameter] public string? Title { get; set; }

    [Parameter] public string SubmitText { get; set; } = "Save";

    [Parameter] public string SubmitClass { get; set; } = PrimaryButtonClass;

    [Parameter] public RenderFragment? ChildContent { get; set; }
}
