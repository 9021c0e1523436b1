using RackPeek.Domain.Resources.SubResources;

namespace Shared.Rcl.Modals;

/// <summary>
/// Adds or edits a CPU: model, cores and threads.
/// </summary>
public partial class CpuModal
{
    protected override Cpu Copy(Cpu? value) =>
        new() { Model = value?.Model, Cores = value?.Cores, Threads = value?.Threads };
}
