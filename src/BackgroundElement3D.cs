/*
 * Tiles clones of a template block in a row under this object so they cover a requested width.
 * Awake takes the first two children as the template pair and uses their offset as the step. The
 * width setter clones the first child along that step until enough blocks exist, then shows only
 * as many children as the width needs and hides the rest, so shrinking keeps blocks rather than
 * destroying them.
 */
using UnityEngine;

public class BackgroundElement3D : BackgroundElement
{
	public override float width
    {
        get
        {
            return this.wantedWidth;
        }
        set
        {
            base.width = value;
            // The width is never below one unit, and the getter returns this clamped value, not
            // base.width.
            this.wantedWidth = (value > this.unitWidth) ? value : this.unitWidth;
            // Example: with unit 2 and width 5, two blocks give 4 < 5, so one block is added at
            // startPos + 2*difference; 3 blocks give 6 ≥ 5, which stops.
            while (this.blockCount*this.unitWidth < this.wantedWidth)
            {
                GameObject newBlock = Instantiate(block) as GameObject;
                newBlock.name = namePrefix + transform.childCount;
                newBlock.transform.parent = transform;
                newBlock.transform.localPosition = startPos + (difference * blockCount);
                newBlock.transform.localRotation = block.transform.localRotation;
                ++this.blockCount;
            }
            int index = 0;
            float currentWidth = 0;
            while (index < this.transform.childCount && currentWidth < this.wantedWidth)
            {
                this.transform.GetChild(index).gameObject.SetActive(true);
                ++index;
                currentWidth += this.unitWidth;
            }
            while (index < this.transform.childCount)
            {
                this.transform.GetChild(index).gameObject.SetActive(false);
                ++index;
            }
        }
    }
	public BackgroundElement3D() {
	}
	private void Awake() {
        this.block = this.transform.GetChild(0).gameObject;
        this.block2 = this.transform.GetChild(1).gameObject;

        this.blockCount = 2;
        this.startPos = this.block.transform.localPosition;
        this.difference = this.block2.transform.localPosition - this.block.transform.localPosition;
        this.unitWidth = this.difference.magnitude;
        this.wantedWidth = this.unitWidth * 1.9f;

        int nameLength = this.block.name.Length;
        // A trailing '0' is dropped, so clones are named prefix plus child count, counted before
        // the clone is parented.
        this.namePrefix = (this.block.name[nameLength-1] == '0') ? this.block.name.Substring(0, nameLength-1) : this.block.name;
	}
	private UnityEngine.GameObject block;
	private UnityEngine.GameObject block2;
	private UnityEngine.Vector3 difference;
	private string namePrefix;
	private int blockCount = 2;
	private UnityEngine.Vector3 startPos;
	private float unitWidth;
	private float wantedWidth;

}
