/*
 * A serializable item record with an id, a count and a level, the latter two stored as obscured
 * ints, plus an onChanged callback invoked when the level is set.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class InventoryItem {

    public Action<InventoryItem> onChanged;

    public string _id;

    public ObscuredInt _count;

    public ObscuredInt level;

    public InventoryItem(string id, int count, int level) {
        _id = id;
        _count = count;
        this.level = level;
        // A fresh object has no subscriber yet, so this returns here.
        if (onChanged == null)
            return;
        onChanged(this);
    }

    public void SetLevel(int level) {

        this.level = level;

        if (onChanged == null)
            return;
        onChanged(this);
    }

    public ObscuredInt GetItemCount() {
        return _count;
    }

}
