/*
 * Supplies the sheet configuration; a null result keeps every sheet default.
 */
using SolmeTix;

namespace SolmeTix.BottomSheet.Android;

public interface IBottomSheetStylizationService
{
	BottomSheetConfiguration GetBottomSheetConfiguration();
}
