/*
 * Ten bonus item kinds, numbered 0 to 9, with Orange first.
 */
namespace Pooyan
{
	public enum BonusItemType
	{
		Orange,
		Pear,
		Banana,
		Cantaloupe,
		Cash,
		Caterpillar,
		Marshmallow,
		Feed,
		Bread,
		Milk
	}
}
