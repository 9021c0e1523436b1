using RackPeek.Domain.Resources.SubResources;

namespace Shared.Rcl.Modals;

/// <summary>
/// Adds or edits a GPU: model and VRAM in GB.
/// </summary>
public partial class GpuModal
{
    protected override Gpu Copy(Gpu? value) =>
        new() { Model = value?.Model, Vram = value?.Vram };
}
