// garnotix.events: imported by VibrateManager; nothing in it is used.
namespace garnotix.events { }
