namespace SolmeTix.BottomSheet.Android;

/// <summary>
/// Cancelability and width of a sheet; a null width in dp means the 640 dp default applies.
/// </summary>
public class BottomSheetOptions
{
	public bool IsCancelable { get; set; } = true;

	public double? PreferredWidth { get; set; }
}
