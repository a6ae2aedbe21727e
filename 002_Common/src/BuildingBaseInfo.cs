/*
 * Base for stronghold info panels; the default restore and update steps do nothing.
 */
using System.Collections;

public class BuildingBaseInfo : BaseObj<WarSubLevelStruct> {

    public virtual void Restore(WarMapUpdateStruct data) {}

    public virtual IEnumerator UpdateInfo(WarMapUpdateStruct data) { yield break; }
}
