namespace Lantedor.Resources;

/// <summary>
/// Names of the string resources that modules look up by key through <see cref="ResourcesProvider"/>.
/// </summary>
public static class ResourcesKeys
{
    public const string STE_ENTITY_TYPE_NAME_STREAM = nameof(STE_ENTITY_TYPE_NAME_STREAM);
    public const string STE_INSUFFICIENT_SECURITY_INFORMATION = nameof(STE_INSUFFICIENT_SECURITY_INFORMATION);
    public const string STE_LABEL_CHANGE_PRIORITY = nameof(STE_LABEL_CHANGE_PRIORITY);
    public const string STE_LABEL_CHANGE_STATE = nameof(STE_LABEL_CHANGE_STATE);
    public const string STE_LABEL_FORWARD = nameof(STE_LABEL_FORWARD);
    public const string STE_LABEL_OFF = nameof(STE_LABEL_OFF);
    public const string STE_LABEL_ON = nameof(STE_LABEL_ON);
    public const string STE_LABEL_PLACE_ON_HOLD = nameof(STE_LABEL_PLACE_ON_HOLD);
    public const string STE_LABEL_RELEASE_OWNERSHIP = nameof(STE_LABEL_RELEASE_OWNERSHIP);
    public const string STE_LABEL_STREAMING = nameof(STE_LABEL_STREAMING);
    public const string STE_LABEL_TAKE_OWNERSHIP = nameof(STE_LABEL_TAKE_OWNERSHIP);
    public const string STE_LABEL_TRANSFER = nameof(STE_LABEL_TRANSFER);
    public const string STE_MESSAGE_ERROR_ANSWERING_FAILED = nameof(STE_MESSAGE_ERROR_ANSWERING_FAILED);
    public const string STE_MESSAGE_ERROR_CREATION_FAILED = nameof(STE_MESSAGE_ERROR_CREATION_FAILED);
    public const string STE_MESSAGE_ERROR_FAILED_TO_ANSWER = nameof(STE_MESSAGE_ERROR_FAILED_TO_ANSWER);
    public const string STE_MESSAGE_ERROR_OCCURED_WHILE_LAUNCHING = nameof(STE_MESSAGE_ERROR_OCCURED_WHILE_LAUNCHING);
    public const string STE_MESSAGE_INFO_CALL_ENDED = nameof(STE_MESSAGE_INFO_CALL_ENDED);
    public const string STE_MESSAGE_INFO_CALL_REJECTED = nameof(STE_MESSAGE_INFO_CALL_REJECTED);
    public const string STE_MESSAGE_INFO_CLOSE_INCIDENT_CONFIRMATION = nameof(STE_MESSAGE_INFO_CLOSE_INCIDENT_CONFIRMATION);
    public const string STE_MESSAGE_WARNING_INCOMING_CALL_REQUEST_RESPONDED = nameof(STE_MESSAGE_WARNING_INCOMING_CALL_REQUEST_RESPONDED);
    public const string STE_MESSAGE_WARNING_UNABLE_TO_PLACE_CALL = nameof(STE_MESSAGE_WARNING_UNABLE_TO_PLACE_CALL);
    public const string STE_NO_RECORDED_VIDEO = nameof(STE_NO_RECORDED_VIDEO);
    public const string STE_SELECT_ENTITY = nameof(STE_SELECT_ENTITY);
    public const string STR_ANALYZING_STREAM = nameof(STR_ANALYZING_STREAM);
    public const string STR_ARCHIVER_NOT_RUNNING = nameof(STR_ARCHIVER_NOT_RUNNING);
    public const string STR_AWAITING_SYNC_TIME = nameof(STR_AWAITING_SYNC_TIME);
    public const string STR_BEGIN_REACHED = nameof(STR_BEGIN_REACHED);
    public const string STR_BLOCKED = nameof(STR_BLOCKED);
    public const string STR_BUFFERING = nameof(STR_BUFFERING);
    public const string STR_BUFFERING_COMPLETED = nameof(STR_BUFFERING_COMPLETED);
    public const string STR_CAMERA_NOT_RUNNING = nameof(STR_CAMERA_NOT_RUNNING);
    public const string STR_CONNECTING_TO_ARCHIVER = nameof(STR_CONNECTING_TO_ARCHIVER);
    public const string STR_CONNECTING_TO_MEDIAROUTER = nameof(STR_CONNECTING_TO_MEDIAROUTER);
    public const string STR_CONNECTING_TO_UNIT = nameof(STR_CONNECTING_TO_UNIT);
    public const string STR_CONNECTION_NOT_SUCCESSFUL = nameof(STR_CONNECTION_NOT_SUCCESSFUL);
    public const string STR_COULD_NOT_GET_DATA = nameof(STR_COULD_NOT_GET_DATA);
    public const string STR_COULD_NOT_GET_DATA_FROM_UNIT = nameof(STR_COULD_NOT_GET_DATA_FROM_UNIT);
    public const string STR_DATABASE_UPGRADE_REQUIRED = nameof(STR_DATABASE_UPGRADE_REQUIRED);
    public const string STR_DECODING_STREAM = nameof(STR_DECODING_STREAM);
    public const string STR_DELAYED_SEEK = nameof(STR_DELAYED_SEEK);
    public const string STR_END_REACHED = nameof(STR_END_REACHED);
    public const string STR_ERROR = nameof(STR_ERROR);
    public const string STR_ERROR_CAMERAPERMISSIONS = nameof(STR_ERROR_CAMERAPERMISSIONS);
    public const string STR_HIGH_RESOLUTION = nameof(STR_HIGH_RESOLUTION);
    public const string STR_INITIALIZING = nameof(STR_INITIALIZING);
    public const string STR_LIVE = nameof(STR_LIVE);
    public const string STR_LOW_RESOLUTION = nameof(STR_LOW_RESOLUTION);
    public const string STR_MEDIA_ROUTER_STREAM_NOT_FOUND = nameof(STR_MEDIA_ROUTER_STREAM_NOT_FOUND);
    public const string STR_NO = nameof(STR_NO);
    public const string STR_NOT_ENOUGH_BANDWITH = nameof(STR_NOT_ENOUGH_BANDWITH);
    public const string STR_PAUSED = nameof(STR_PAUSED);
    public const string STR_PLAYING = nameof(STR_PLAYING);
    public const string STR_READING_ARCHIVES = nameof(STR_READING_ARCHIVES);
    public const string STR_RECORDING = nameof(STR_RECORDING);
    public const string STR_REMOTE = nameof(STR_REMOTE);
    public const string STR_REQUESTING_ENCRYPTION = nameof(STR_REQUESTING_ENCRYPTION);
    public const string STR_REQUESTING_LIVE_STREAM = nameof(STR_REQUESTING_LIVE_STREAM);
    public const string STR_REQUESTING_PLAYBACK_STREAM = nameof(STR_REQUESTING_PLAYBACK_STREAM);
    public const string STR_REQUEST_TIMED_OUT = nameof(STR_REQUEST_TIMED_OUT);
    public const string STR_REWINDING = nameof(STR_REWINDING);
    public const string STR_SEARCHING_ARCHIVES = nameof(STR_SEARCHING_ARCHIVES);
    public const string STR_STARTING = nameof(STR_STARTING);
    public const string STR_STOPPED = nameof(STR_STOPPED);
    public const string STR_STREAM_LOST = nameof(STR_STREAM_LOST);
    public const string STR_STREAM_UNREACHABLE = nameof(STR_STREAM_UNREACHABLE);
    public const string STR_UNAUTHORIZED_TOKEN = nameof(STR_UNAUTHORIZED_TOKEN);
    public const string STR_VIRTUAL_CAMERA_NO_OUTPUT = nameof(STR_VIRTUAL_CAMERA_NO_OUTPUT);
    public const string STR_WAITING_FOR_ARCHIVER_DATA = nameof(STR_WAITING_FOR_ARCHIVER_DATA);
    public const string STR_WAITING_FOR_DOWNLOAD = nameof(STR_WAITING_FOR_DOWNLOAD);
    public const string STR_YES = nameof(STR_YES);
}
