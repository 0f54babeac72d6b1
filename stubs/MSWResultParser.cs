// Stand-in reader for the game's server replies: a JSON array of rows, each {"Column":"value",...}
// (the format of stubs/GameServer). Text that is not such an array gives no rows.
using System.Collections.Generic;
using Newtonsoft.Json;

public class MSWResultParser
{
	public MSWRecordSet RecordSet { get; }

	public MSWResultParser(string responseText)
	{
		List<Dictionary<string, object>> rows = null;
		try
		{
			rows = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(responseText ?? string.Empty, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
		}
		catch (JsonException)
		{
		}
		RecordSet = new MSWRecordSet(rows ?? new List<Dictionary<string, object>>());
	}
}

public class MSWRecordSet
{
	readonly List<Dictionary<string, object>> rows;
	int index = -1;

	public MSWRecordSet(List<Dictionary<string, object>> rows)
	{
		this.rows = rows;
	}

	// The current row, by column name.
	public Dictionary<string, object> Fields { get; private set; } = new Dictionary<string, object>();

	// Moves to the next row; false at the end.
	public bool Read()
	{
		if (index + 1 >= rows.Count)
		{
			return false;
		}
		index++;
		Fields = rows[index];
		return true;
	}
}
