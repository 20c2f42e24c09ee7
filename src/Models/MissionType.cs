namespace Models
{
    public enum MissionType
    {
        Explore,
        Hunt,
        Gather
    }
}
