// Replacement of the FxPro plug-in's EffectsQuality: the enum its bloom settings hold.
namespace FxProNS
{
    public enum EffectsQuality { }
}
