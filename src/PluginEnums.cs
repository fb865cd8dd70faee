/// <summary>
/// Value sets with no behavior, for ad placement, music playback, purchase and dialog results, ad
/// engine choices, collection and time span scopes, and connection state.
/// </summary>
public enum iAdGravity {
	TOP,
	BOTTOM
};
public enum  MP_MusicPlaybackState{
		Stopped ,
		Playing ,
		Paused ,
		MPMInterrupted ,
		SeekingForward ,
		SeekingBackward
	}
public enum  MP_MusicRepeatMode{
		Default ,
		None ,
		One ,
		All 
	}
	
public enum  MP_MusicShuffleMode{
		Default ,
		Off ,
		Songs ,
		Albums 
	}


public enum  WP8PurchaseCodes {
	SUCCSES,
	CANCELED,
	ERROR,
	PURCHASED
};

public enum  WP8PurchaseProductType {
		Consumable ,
		Durable 
}

public enum  UM_WP8AdEngineOprions {
	GoogleMobileAd
};

public enum  UM_IOSAdEngineOprions {
	iAdAppNetwork,
	GoogleMobileAd
};

public enum  WP8DialogResult {
	YES,
	NO,
	RATED,
	REMIND,
	DECLINED
};
public enum UM_CollectionType {
	/// <summary>
	/// GLOBAL is listed first but holds 1, so default(UM_CollectionType) is FRIENDS.
	/// </summary>
	GLOBAL =1,
	FRIENDS = 0
}

public enum UM_TimeSpan {
	TODAY,
	WEEK,
	ALL_TIME
}

public enum UM_ConnectionState {
	
	/// <summary>
	/// UNDEFINED takes 0, so an unset field of this type reads as UNDEFINED.
	/// </summary>
	UNDEFINED,
	CONNECTING,
	CONNECTED,
	DISCONNECTED
}
