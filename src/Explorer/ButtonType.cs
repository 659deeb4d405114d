namespace Explorer
{
    /// <summary>
    /// Which arrow an ArrowButton stands for.
    /// </summary>
    public enum ButtonType
    {
        LeftArrow,
        RightArrow,
    }
}
