/*
 * Seven enum values numbered from zero, with Montag as 0 and Sonntag as 6.
 */
namespace Mp3Cutter.ViewModels {
    public enum Wochentag {
        Montag,
        Dienstag,
        Mittwoch,
        Donnerstag,
        Freitag,
        Samstag,
        Sonntag
    }
}
