/// <summary>
/// Editor views.
/// </summary>
public class EditorViews
{
    /// <summary>
    /// Typed as the ITabView interface, unlike the fields below, which hold each view by its
    /// concrete type.
    /// </summary>
    public ITabView CurrentTabView;
    public GridEditor GridEditor;
    public InitialBlockEditor InitialBlockEditor;
    public LevelInfo LevelInfo;
    public PieceEditor PieceEditor;
    public LevelPieceSelectEditor PieceSelect;
    public PieceSequenceEditor PieceSequenceEditor;
}
