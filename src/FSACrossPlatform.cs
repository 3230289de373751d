// The namespace that ActionTrackTarget, ActionWayPoint and DogFight_AI import; nothing in it is used.
namespace FSACrossPlatform {
}
