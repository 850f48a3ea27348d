/// <summary>
/// Раздатчик, к цене которого добавляется стоимость добавки.
/// </summary>
public interface IDispenserObject
{
    void SetAdditionalCost(int cost);
}
