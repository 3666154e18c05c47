namespace Expression.Blend.SampleData.MarkupSampleData
{
    /// <summary>
    /// One sample markup shown by the designer.
    /// </summary>
    public class Item
    {
        public string Title { get; set; }
        public string Owner { get; set; }
    }
}
