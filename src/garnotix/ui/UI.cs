// garnotix.ui: imported by SystemMessage, TalkTextPrefab and TaskItemPrefab; nothing in it is used.
namespace garnotix.ui { }
