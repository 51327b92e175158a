// Stand-in for the EasyBuildSystem asset's first-person builder: the game drives it from its buttons, so it adds nothing to EbsPlacement.
namespace EasyBuildSystem.Scripts.Internal
{
    public class EbsFirstPersonPlacement : EbsPlacement
    {
    }
}
