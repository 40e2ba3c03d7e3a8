/*
 * Maps each mission-over reason to a message for the player, using a static dictionary built once
 * in the static constructor.
 */
using System.Collections.Generic;

public class MissionOverReason {
	public enum Reason { Success, Death, ObjectivesIncomplete, MissionInterrupted }
    private static Dictionary<Reason, string> reasonMessages;
    
    static MissionOverReason() {
        reasonMessages = new Dictionary<Reason, string>();        
        reasonMessages.Add(Reason.Success, "You have completed all objectives.");
        reasonMessages.Add(Reason.Death, "You have lost all your Drones.");
        reasonMessages.Add(Reason.ObjectivesIncomplete, "You didn't complete all mission objectives.");
        reasonMessages.Add(Reason.MissionInterrupted, "You quit the mission before the end.");
    }

    public static string GetReasonMessage(Reason reason) {
    	// The indexer throws KeyNotFoundException for any Reason without an entry; all four values
    	// are added above.
    	return reasonMessages[reason];
    }
}
