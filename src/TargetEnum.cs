/// <summary>
/// Names one of five targets: Height, Distance, PanX, PanY or Pivot.
/// </summary>
public enum TargetEnum 
{
    Height,
    Distance,
    PanX,
    PanY,
    Pivot
} 
