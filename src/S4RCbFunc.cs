/// <summary>
/// Callback the jackpot round's treasure row calls when a timed sequence (symbols ready, prize map
/// shown) has run through.
/// </summary>
public delegate void S4RCbFunc();
