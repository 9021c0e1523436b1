/*
 * Code-behind for a Blazor card that edits one server: RAM, CPUs, drives, NICs, GPUs, notes, and
 * the rename, clone and delete actions. Each sub-resource follows the same sequence: an Open
 * method records the list position being edited (-1 for a new item) and opens a modal, then a
 * submit or delete handler uses that recorded position to call the matching use case. After every
 * write, the card reloads the server by name and replaces Server with the result. Because the
 * recorded index is shared state, a submit or delete handler depends on the Open call that came
 * before it.
 */
using Microsoft.AspNetCore.Components;
using RackPeek.Domain.Resources.Servers;
using RackPeek.Domain.Resources.SubResources;
using RackPeek.Domain.UseCases;
using RackPeek.Domain.UseCases.Cpus;
using RackPeek.Domain.UseCases.Drives;
using RackPeek.Domain.UseCases.Gpus;
using RackPeek.Domain.UseCases.Nics;

namespace Shared.Rcl.Servers;

public partial class ServerCardComponent : ComponentBase
{
    /// <summary>
    /// Server.Name is the key passed to every use case, and the handlers below overwrite this
    /// property with a freshly loaded copy.
    /// </summary>
    [Parameter]
    [EditorRequired]
    public Server Server { get; set; }

    [Inject] private NavigationManager Nav { get; set; }


    [Inject] private IRenameResourceUseCase<Server> RenameUseCase { get; set; } = null!;
    [Inject] private ICloneResourceUseCase<Server> CloneUseCase { get; set; } = null!;
    [Inject] private IDeleteResourceUseCase<Server> DeleteUseCase { get; set; } = null!;
    [Inject] private UpdateServerUseCase UpdateUseCase { get; set; } = null!;
    [Inject] private IGetResourceByNameUseCase<Server> GetByNameUseCase { get; set; } = null!;
    [Inject] private IRemoveGpuUseCase<Server> RemoveGpuUseCase { get; set; } = null!;
    [Inject] private IUpdateGpuUseCase<Server> UpdateGpuUseCase { get; set; } = null!;
    [Inject] private IAddGpuUseCase<Server> AddGpuUseCase { get; set; } = null!;
    [Inject] private IRemoveNicUseCase<Server> RemoveNicUseCase { get; set; } = null!;
    [Inject] private IUpdateNicUseCase<Server> UpdateNicUseCase { get; set; } = null!;
    [Inject] private IAddNicUseCase<Server> AddNicUseCase { get; set; } = null!;
    [Inject] private IRemoveDriveUseCase<Server> RemoveDriveUseCase { get; set; } = null!;
    [Inject] private IUpdateDriveUseCase<Server> UpdateDriveUseCase { get; set; } = null!;
    [Inject] private IAddDriveUseCase<Server> AddDriveUseCase { get; set; } = null!;
    [Inject] private IUpdateCpuUseCase<Server> UpdateCpuUseCase { get; set; } = null!;
    [Inject] private IRemoveCpuUseCase<Server> RemoveCpuUseCase { get; set; } = null!;
    [Inject] private IAddCpuUseCase<Server> AddCpuUseCase { get; set; } = null!;

    private bool _isRamModalOpen;

    /// <summary>
    /// Each sub-resource keeps a modal flag, an index and the item being edited; index -1 means
    /// "add" and any other value is a position in the server's list.
    /// </summary>
    private bool _cpuModalOpen;
    private int _editingCpuIndex;
    private Cpu? _editingCpu;

    private bool _driveModalOpen;
    private int _editingDriveIndex;
    private Drive? _editingDrive;

    private bool _nicModalOpen;
    private int _editingNicIndex;
    private Nic? _editingNic;

    private bool _gpuModalOpen;
    private int _editingGpuIndex;
    private Gpu? _editingGpu;

    private bool _confirmDeleteOpen;
    private bool _renameOpen;
    private bool _cloneOpen;
    private bool _editingNotes;
    private string? _notesDraft;


    private void EditRam()
    {
        _isRamModalOpen = true;
    }


    private async Task HandleRamSubmit(Ram value)
    {
        _isRamModalOpen = false;

        // When value is null, size 0 and Mts 0 are sent; the current IPMI value is passed through
        // so that it stays as it is.
        await UpdateUseCase.ExecuteAsync(Server.Name, value?.Size ?? 0, value?.Mts ?? 0, Server.Ipmi);
        // Reloading by name puts the stored state on screen instead of the local objects.
        Server = await GetByNameUseCase.ExecuteAsync(Server.Name);
    }

    private void OpenAddCpu()
    {
        // Submit reads -1 as "add a new CPU" rather than as a position.
        _editingCpuIndex = -1;
        _editingCpu = null;
        _cpuModalOpen = true;
    }

    private void OpenEditCpu(Cpu cpu)
    {
        _editingCpu = cpu;
        // Creating an empty list on a null Cpus stops IndexOf from throwing.
        Server.Cpus ??= [];
        // IndexOf returns -1 when the CPU is not in the list, so the later submit takes the add
        // path instead of updating.
        _editingCpuIndex = Server.Cpus.IndexOf(cpu);
        _cpuModalOpen = true;
    }

    private async Task HandleCpuSubmit(Cpu cpu)
    {
        Server.Cpus ??= [];

        // For example, index 2 updates the third CPU in place, while -1 appends a new one.
        if (_editingCpuIndex < 0)
            await AddCpuUseCase.ExecuteAsync(Server.Name, cpu.Model, cpu.Cores, cpu.Threads);
        else
            await UpdateCpuUseCase.ExecuteAsync(Server.Name, _editingCpuIndex, cpu.Model, cpu.Cores, cpu.Threads);

        Server = await GetByNameUseCase.ExecuteAsync(Server.Name);
    }

    private async Task HandleCpuDelete(Cpu cpu)
    {
        // The index recorded by OpenEditCpu is used here and the cpu argument is ignored, so this
        // is only meaningful after the edit modal was opened for that CPU.
        await RemoveCpuUseCase.ExecuteAsync(Server.Name, _editingCpuIndex);
        Server = await GetByNameUseCase.ExecuteAsync(Server.Name);
    }

    private void OpenAddDrive()
    {
        _editingDriveIndex = -1;
        _editingDrive = null;
        _driveModalOpen = true;
    }

    private void OpenEditDrive(Drive drive)
    {
        _editingDrive = drive;
        Server.Drives ??= [];
        _editingDriveIndex = Server.Drives.IndexOf(drive);
        _driveModalOpen = true;
    }

    private async Task HandleDriveSubmit(Drive drive)
    {
        Server.Drives ??= [];

        if (_editingDriveIndex < 0)
            await AddDriveUseCase.ExecuteAsync(Server.Name, drive.Type, drive.Size);
        else
            await UpdateDriveUseCase.ExecuteAsync(Server.Name, _editingDriveIndex, drive.Type, drive.Size);

        Server = await GetByNameUseCase.ExecuteAsync(Server.Name);
        // Requests a re-render after Server has been replaced.
        StateHasChanged();
    }

    private async Task HandleDriveDelete(Drive drive)
    {
        // Same rule as CPUs: the index comes from OpenEditDrive, not from the drive argument.
        await RemoveDriveUseCase.ExecuteAsync(Server.Name, _editingDriveIndex);
        Server = await GetByNameUseCase.ExecuteAsync(Server.Name);
        StateHasChanged();
    }

    private void OpenAddNic()
    {
        _editingNicIndex = -1;
        _editingNic = null;
        _nicModalOpen = true;
    }

    private void OpenEditNic(Nic nic)
    {
        Server.Nics ??= [];
        // The index is taken before the item is stored; the order has no effect because the two
        // assignments are independent.
        _editingNicIndex = Server.Nics.IndexOf(nic);
        _editingNic = nic;
        _nicModalOpen = true;
    }

    private async Task HandleNicSubmit(Nic nic)
    {
        Server.Nics ??= [];

        if (_editingNicIndex < 0)
            await AddNicUseCase.ExecuteAsync(Server.Name, nic.Type, nic.Speed, nic.Ports);
        else
            await UpdateNicUseCase.ExecuteAsync(Server.Name, _editingNicIndex, nic.Type, nic.Speed, nic.Ports);

        Server = await GetByNameUseCase.ExecuteAsync(Server.Name);
    }

    private async Task HandleNicDelete(Nic nic)
    {
        // The index recorded by OpenEditNic is used, not the nic argument.
        await RemoveNicUseCase.ExecuteAsync(Server.Name, _editingNicIndex);
        Server = await GetByNameUseCase.ExecuteAsync(Server.Name);
    }

    private void OpenAddGpu()
    {
        _editingGpuIndex = -1;
        _editingGpu = null;
        _gpuModalOpen = true;
    }

    private void OpenEditGpu(Gpu gpu)
    {
        Server.Gpus ??= [];
        _editingGpuIndex = Server.Gpus.IndexOf(gpu);
        _editingGpu = gpu;
        _gpuModalOpen = true;
    }

    private async Task HandleGpuSubmit(Gpu gpu)
    {
        Server.Gpus ??= [];

        if (_editingGpuIndex < 0)
            await AddGpuUseCase.ExecuteAsync(Server.Name, gpu.Model, gpu.Vram);
        else
            await UpdateGpuUseCase.ExecuteAsync(Server.Name, _editingGpuIndex, gpu.Model, gpu.Vram);


        Server = await GetByNameUseCase.ExecuteAsync(Server.Name);
    }

    private async Task HandleGpuDelete(Gpu gpu)
    {
        // The index recorded by OpenEditGpu is used, not the gpu argument.
        await RemoveGpuUseCase.ExecuteAsync(Server.Name, _editingGpuIndex);
        Server = await GetByNameUseCase.ExecuteAsync(Server.Name);
    }


    /// <summary>
    /// Receives the deleted server's name so the parent can react, since this card has nothing left
    /// to show.
    /// </summary>
    [Parameter] public EventCallback<string> OnDeleted { get; set; }

    private void ConfirmDelete()
    {
        _confirmDeleteOpen = true;
    }

    private async Task DeleteServer()
    {
        _confirmDeleteOpen = false;

        await DeleteUseCase.ExecuteAsync(Server.Name);

        // The callback is invoked only when a parent has bound it; Server still holds the old
        // object, so its name is the one that was deleted.
        if (OnDeleted.HasDelegate)
            await OnDeleted.InvokeAsync(Server.Name);
    }


    private void OpenRename()
    {
        _renameOpen = true;
    }

    private async Task HandleRenameSubmit(string newName)
    {
        await RenameUseCase.ExecuteAsync(Server.Name, newName);
        // The new name is escaped for the URL, for example "web 01/a" becomes "web%2001%2Fa".
        Nav.NavigateTo($"resources/hardware/{Uri.EscapeDataString(newName)}");
    }

    private void OpenClone()
    {
        _cloneOpen = true;
    }

    private async Task HandleCloneSubmit(string newName)
    {
        await CloneUseCase.ExecuteAsync(Server.Name, newName);
        Nav.NavigateTo($"resources/hardware/{Uri.EscapeDataString(newName)}");
    }

    private void BeginNotesEdit()
    {
        _editingNotes = true;
        // The edit works on a copy held in the draft, so Cancel can discard it without touching
        // Server.
        _notesDraft = Server.Notes;
    }

    private void CancelNotesEdit()
    {
        _editingNotes = false;
        _notesDraft = null;
    }

    private async Task SaveNotes()
    {
        _editingNotes = false;

        // The current RAM values, which may be null, and IPMI are sent together with the draft, so
        // only the notes change.
        await UpdateUseCase.ExecuteAsync(
            Server.Name,
            Server.Ram?.Size,
            Server.Ram?.Mts,
            Server.Ipmi,
            _notesDraft
        );

        Server = await GetByNameUseCase.ExecuteAsync(Server.Name);
        // The draft is cleared only after the reload, so the saved notes now come from Server.
        _notesDraft = null;
    }
}
