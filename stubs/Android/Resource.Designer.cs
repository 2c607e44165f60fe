// Stand-in for the ids that the Android build generates from src/Resources and Material's resources.
namespace _Microsoft.Android.Resource.Designer;

public class Resource
{
	public class Layout
	{
		public const int Layout_SolmeTix_BottomSheet = 0x7f0c0000;
	}

	public class Id
	{
		public const int bottomsheet_fragment = 0x7f080000;
		public const int design_bottom_sheet = 0x7f080001;
	}
}
