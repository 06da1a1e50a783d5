using UnityEngine;

public enum WiiState
{	// Works to define progres state of Wii Core systems and where to return when 
	// user returns to the Wii Menu.
	STARTUP					= 0,
	READY,
	HOME,
	ENDHOME,
	RESET,
	SHUTDOWN,
	WAIT,
	/// <summary>
	/// Pinned to 7, which WAIT + 1 already gives; adding a state above would make two members share
	/// 7.
	/// </summary>
	DVDERROR				= 7,
	FATALERROR,
	WIIMOTEERROR,
	NANDERROR,
	SAVE_NOTICE,
	TakingBackup,
};

public enum WiiNVState
{
	/// <summary>
	/// ERROR is -1 so that READY stays zero, the default value.
	/// </summary>
	ERROR					= -1,
	READY					= 0,
	WRITING,
	READING,
	DELETING,
};

public enum WiiMessage
{	// Runtime messages for installed codes like NAND, Controller changes, and DVD File Processing
	NO_ERROR				= 0,
	DISC_01,					
	DISC_02,
	DISC_03,
	DISC_04,
	CONT_01,
	CONT_02,
	CONT_03,
	CONT_04,
	CONT_05,
	CONT_06,
	CONT_07,
	CONT_08,
	CONT_09,
	CONT_10,
	CONT_11,
	NAND_01,
	NAND_02,
	NAND_03,
	NAND_07,
	NAND_08,
	NAND_11,
	NAND_12,
	TOTAL_MESSAGES,
};
