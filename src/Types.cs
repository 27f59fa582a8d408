/// <summary>
/// Kinds of cell and their subtypes. The deployers index their prefab lists by these values, so
/// 0 of each subtype is the empty slot and the order of the values is the order of the lists.
/// </summary>
public static class Types
{
    public enum CellType { None, Bucket, Mixer, Transporter, Storage }
    public enum BucketSubType { None, Red, Green, Blue, Black, White }
    public enum MixerSubType { None, Plus, Minus, Multiply, Divide }
    public enum TransporterSubType { None, L_T, L_R, L_B, L_TR, L_RB, L_TRB }
    public enum StorageSubType { None, Default }
}
