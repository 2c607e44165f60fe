/*
 * Registers BottomSheetNavigationService, through a factory lambda, as the implementation of
 * IBottomSheetNavigationService.
 */
using SolmeTix;
using SolmeTix.Extended.Core;

namespace SolmeTix.BottomSheet.Android;

public class AndroidBottomSheetModule : Module
{
	public override void RegisterServices(ICompositionBatch batch)
	{
		batch.Register<IBottomSheetNavigationService>(() => new BottomSheetNavigationService());
	}
}
