namespace Models
{
    public enum Race
    {
        Human,
        Elf,
        Dwarf,
        Orc
    }
}
