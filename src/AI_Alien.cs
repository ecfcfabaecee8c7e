/// <summary>
/// The humanoid alien of ForestGuests: it chases, bites and dies as AI_Insect does.
/// </summary>
public class AI_Alien : AI_Insect {
}
