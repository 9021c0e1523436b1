namespace RackPeek.Domain.Resources.SubResources.Validation;

/// <summary>
/// Parts are addressed by their index in stored order.
/// </summary>
public static class SubResourceIndex
{
    public static void Check<TPart>(List<TPart> parts, int index)
    {
        if (index < 0 || index >= parts.Count)
            throw new ArgumentOutOfRangeException(nameof(index), $"There is no {typeof(TPart).Name} at index {index}.");
    }
}
