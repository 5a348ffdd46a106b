/*
 * Internal enum of three social map component kinds; GATE is zero.
 */
namespace SocialMap
{
	enum ComponentType
	{
		GATE,
		MAP_PART,
		COMING_SOON
	}
}
