/*
 * Makes the app's resource identifiers available in this namespace by inheriting the designer
 * Resource class.
 */
namespace SolmeTix.BottomSheet.Android;

public class Resource : _Microsoft.Android.Resource.Designer.Resource
{
}
