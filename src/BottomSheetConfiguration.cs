/*
 * Holds bottom sheet options plus optional style and layout resource ids; a null id leaves that
 * default in place.
 */
using Google.Android.Material.BottomSheet;
using SolmeTix;

namespace SolmeTix.BottomSheet.Android;

public class BottomSheetConfiguration
{
	public BottomSheetOptions Options { get; set; } = new BottomSheetOptions();

	public int? BottomSheetStyleId { get; set; }
	public int? BottomSheetLayoutId { get; set; }
}
