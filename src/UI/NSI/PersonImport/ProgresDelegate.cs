namespace IS.DaldeNia.UI.NSI.PersonImport
{
    /// <summary>
    /// Ход длительной обработки: обработано current из total.
    /// </summary>
    public delegate void ProgresDelegate(int current, int total);
}
