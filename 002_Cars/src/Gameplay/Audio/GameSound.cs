/*
 * Sound cues that gameplay and UI code request by name, grouped by comments into UI, parking,
 * garage, in-game car and effect sounds. TargetPlaceController, for example, asks ClipsManager for
 * the clip of PARKING_PLACE_APPLIED.
 */
namespace Gameplay.Audio
{
	public enum GameSound
	{
		//UI
		BUTTON_CLICK,
		BUY_SOMETHING,
		WINDOW_SLIDE_IN,
		SUCCESS_1STAR,
		SUCCESS_2STAR,
		SUCCESS_3STAR,

		//PARKING
		PARKING_PLACE_APPLIED,

		//GARAGE
		CAR_GARAGE_FAKESTART,
		CAR_GARAGE_DOOR_CLOSED,
		CAR_GARAGE_SMOOTH_FAKESTART,

		//CAR IN GAME
		CAR_ENGINE,
		CAR_HIT_ANOTHER_CAR,
		CAR_HIT_SOMETHING_LIGHT,
		CAR_HIT_SOMETHING_HARD,
		CAR_EXPLODE,

		//special car effects
		CAR_EFFECT_SLOWDOWN,
		CAR_EFFECT_SLIDE,

		CAR_SCREECH,
		CAR_ALARM,

		COIN_BUMP,
		CITY_TRAFFIC
	}
}
