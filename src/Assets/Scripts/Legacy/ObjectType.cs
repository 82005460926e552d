/// <summary>
/// Board tile kinds. Their order indexes tileSprites and Player's cell letters.
/// </summary>
public enum ObjectType
{
	Land,
	Ice,
	Stone,
	Meteor,
	Monster,
	Cloud,
	Bomb,
	Transmit,
	Transmit2
}
