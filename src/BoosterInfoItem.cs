/*
 * Fills one booster row with the localized name and definition for a booster type; only the
 * place-bombs type swaps the icon, so other types keep whatever sprite the prefab already has.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoosterInfoItem: MonoBehaviour
{

	public Image boosterImage;
	public Text definitionText;
	public Text nameText;

	public Sprite placeBombSprite;

	public void SetView( Boosters.BoosterType type )
	{
		Localization localization = Locator.GetLocalization();
		nameText.text = localization.GetString( Boosters.BoosterUtils.GetBoosterName(type) ) ;
		definitionText.text = localization.GetString( Boosters.BoosterUtils.GetBoosterDefinition(type) );

		switch( type )
		{
			case Boosters.BoosterType.PlaceBombsBooster:
				boosterImage.sprite = placeBombSprite;
				break;
		}
	}
}
