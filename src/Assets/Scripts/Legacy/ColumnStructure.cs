using UnityEngine;

//关卡中的一列：每行的方块类型、方向(0无 1上 2左 3下 4右)、鱼、果冻层数
public class ColumnStructure : MonoBehaviour {

    public ObjectType [] objectTypes;
    public int [] directions;
    public int [] fish;
    public int [] jelly;
}
