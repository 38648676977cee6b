/*
 * One selectable weapon or item entry. SetSlug fills the name label through the weapon or item
 * lookup, the quantity label and the image slug. Start then destroys the quantity background and
 * label for weapons, so SetSlug must run before Start for that removal to happen.
 */
using UnityEngine;

public class SelectableCandidate : MonoBehaviour {
    public ImageLoader    imageLoader;
    public UILabel        nameLabel;
    public GameObject     qtyBackground;
    public UILabel        qtyLabel;
    public string         slug;

    private bool weaponOrItem;

    public void Start() {
        if (weaponOrItem == true) {
            if (qtyBackground) {
                Destroy(qtyBackground);
            }
            if (qtyLabel) {
                Destroy(qtyLabel.gameObject);
            }
            qtyBackground = null;
            qtyLabel = null;
        }
    }

    public void SetSlug(bool _weaponOrItem, string _slug, int _qty) {
        weaponOrItem = _weaponOrItem;
        slug = _slug;
        // True selects the weapon name lookup; false selects the duel item lookup.
        string displayName = (weaponOrItem == true) ? WeaponUtils.GetWeaponDisplayNameBySlug(slug) : ItemUtilsNew.GetDuelItemNameBySlug(slug);
        HNLocalizationUtils.SetUILabelText(nameLabel, displayName);
        // Skipped when the label is gone, which is the case for a weapon entry after Start.
        if (qtyLabel) {
            HNLocalizationUtils.SetUILabelText(qtyLabel, _qty.ToString());
        }
        imageLoader.Slug = slug;
    }
}
