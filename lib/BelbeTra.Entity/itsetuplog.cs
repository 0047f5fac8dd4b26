namespace BelbeTra.Entity
{
    /// <summary>
    /// A program an agent installed on a computer (agent_itsetup table), with the file information of
    /// each module (module_...) and the file columns f1001 to f1200, empty until filled.
    /// </summary>
    public class itsetuplog
    {
        public string serial { get; set; }
        public string belbetra_serial { get; set; }
        public string computer_guid { get; set; }
        public string computername { get; set; }
        public string loginid { get; set; }
        public string auditdate { get; set; }
        public string old_version { get; set; }
        public string new_version { get; set; }
        public string setupparams { get; set; }
        public string fileinfo { get; set; }
        public string pwd { get; set; }
        public string is_x64 { get; set; }
        public string is_xp { get; set; }
        public string itsetup_name { get; set; }
        public string itsetup_result { get; set; }
        public string itsetup_resmsg { get; set; }
        public string module_a01 { get; set; }
        public string module_a04 { get; set; }
        public string module_a04_01 { get; set; }
        public string module_a04_02 { get; set; }
        public string module_a04_03 { get; set; }
        public string module_a04_04 { get; set; }
        public string module_a04_05 { get; set; }
        public string module_a04_08 { get; set; }
        public string module_a04_09 { get; set; }
        public string module_a04_10 { get; set; }
        public string module_a04_11 { get; set; }
        public string module_a04_31 { get; set; }
        public string module_a06 { get; set; }
        public string module_a07 { get; set; }
        public BelbeTraLibrary.Languages mLng { get; set; }
        public string f1001 { get; set; } = string.Empty;
        public string f1002 { get; set; } = string.Empty;
        public string f1003 { get; set; } = string.Empty;
        public string f1004 { get; set; } = string.Empty;
        public string f1005 { get; set; } = string.Empty;
        public string f1006 { get; set; } = string.Empty;
        public string f1007 { get; set; } = string.Empty;
        public string f1008 { get; set; } = string.Empty;
        public string f1009 { get; set; } = string.Empty;
        public string f1010 { get; set; } = string.Empty;
        public string f1011 { get; set; } = string.Empty;
        public string f1012 { get; set; } = string.Empty;
        public string f1013 { get; set; } = string.Empty;
        public string f1014 { get; set; } = string.Empty;
        public string f1015 { get; set; } = string.Empty;
        public string f1016 { get; set; } = string.Empty;
        public string f1017 { get; set; } = string.Empty;
        public string f1018 { get; set; } = string.Empty;
        public string f1019 { get; set; } = string.Empty;
        public string f1020 { get; set; } = string.Empty;
        public string f1021 { get; set; } = string.Empty;
        public string f1022 { get; set; } = string.Empty;
        public string f1023 { get; set; } = string.Empty;
        public string f1024 { get; set; } = string.Empty;
        public string f1025 { get; set; } = string.Empty;
        public string f1026 { get; set; } = string.Empty;
        public string f1027 { get; set; } = string.Empty;
        public string f1028 { get; set; } = string.Empty;
        public string f1029 { get; set; } = string.Empty;
        public string f1030 { get; set; } = string.Empty;
        public string f1031 { get; set; } = string.Empty;
        public string f1032 { get; set; } = string.Empty;
        public string f1033 { get; set; } = string.Empty;
        public string f1034 { get; set; } = string.Empty;
        public string f1035 { get; set; } = string.Empty;
        public string f1036 { get; set; } = string.Empty;
        public string f1037 { get; set; } = string.Empty;
        public string f1038 { get; set; } = string.Empty;
        public string f1039 { get; set; } = string.Empty;
        public string f1040 { get; set; } = string.Empty;
        public string f1041 { get; set; } = string.Empty;
        public string f1042 { get; set; } = string.Empty;
        public string f1043 { get; set; } = string.Empty;
        public string f1044 { get; set; } = string.Empty;
        public string f1045 { get; set; } = string.Empty;
        public string f1046 { get; set; } = string.Empty;
        public string f1047 { get; set; } = string.Empty;
        public string f1048 { get; set; } = string.Empty;
        public string f1049 { get; set; } = string.Empty;
        public string f1050 { get; set; } = string.Empty;
        public string f1051 { get; set; } = string.Empty;
        public string f1052 { get; set; } = string.Empty;
        public string f1053 { get; set; } = string.Empty;
        public string f1054 { get; set; } = string.Empty;
        public string f1055 { get; set; } = string.Empty;
        public string f1056 { get; set; } = string.Empty;
        public string f1057 { get; set; } = string.Empty;
        public string f1058 { get; set; } = string.Empty;
        public string f1059 { get; set; } = string.Empty;
        public string f1060 { get; set; } = string.Empty;
        public string f1061 { get; set; } = string.Empty;
        public string f1062 { get; set; } = string.Empty;
        public string f1063 { get; set; } = string.Empty;
        public string f1064 { get; set; } = string.Empty;
        public string f1065 { get; set; } = string.Empty;
        public string f1066 { get; set; } = string.Empty;
        public string f1067 { get; set; } = string.Empty;
        public string f1068 { get; set; } = string.Empty;
        public string f1069 { get; set; } = string.Empty;
        public string f1070 { get; set; } = string.Empty;
        public string f1071 { get; set; } = string.Empty;
        public string f1072 { get; set; } = string.Empty;
        public string f1073 { get; set; } = string.Empty;
        public string f1074 { get; set; } = string.Empty;
        public string f1075 { get; set; } = string.Empty;
        public string f1076 { get; set; } = string.Empty;
        public string f1077 { get; set; } = string.Empty;
        public string f1078 { get; set; } = string.Empty;
        public string f1079 { get; set; } = string.Empty;
        public string f1080 { get; set; } = string.Empty;
        public string f1081 { get; set; } = string.Empty;
        public string f1082 { get; set; } = string.Empty;
        public string f1083 { get; set; } = string.Empty;
        public string f1084 { get; set; } = string.Empty;
        public string f1085 { get; set; } = string.Empty;
        public string f1086 { get; set; } = string.Empty;
        public string f1087 { get; set; } = string.Empty;
        public string f1088 { get; set; } = string.Empty;
        public string f1089 { get; set; } = string.Empty;
        public string f1090 { get; set; } = string.Empty;
        public string f1091 { get; set; } = string.Empty;
        public string f1092 { get; set; } = string.Empty;
        public string f1093 { get; set; } = string.Empty;
        public string f1094 { get; set; } = string.Empty;
        public string f1095 { get; set; } = string.Empty;
        public string f1096 { get; set; } = string.Empty;
        public string f1097 { get; set; } = string.Empty;
        public string f1098 { get; set; } = string.Empty;
        public string f1099 { get; set; } = string.Empty;
        public string f1100 { get; set; } = string.Empty;
        public string f1101 { get; set; } = string.Empty;
        public string f1102 { get; set; } = string.Empty;
        public string f1103 { get; set; } = string.Empty;
        public string f1104 { get; set; } = string.Empty;
        public string f1105 { get; set; } = string.Empty;
        public string f1106 { get; set; } = string.Empty;
        public string f1107 { get; set; } = string.Empty;
        public string f1108 { get; set; } = string.Empty;
        public string f1109 { get; set; } = string.Empty;
        public string f1110 { get; set; } = string.Empty;
        public string f1111 { get; set; } = string.Empty;
        public string f1112 { get; set; } = string.Empty;
        public string f1113 { get; set; } = string.Empty;
        public string f1114 { get; set; } = string.Empty;
        public string f1115 { get; set; } = string.Empty;
        public string f1116 { get; set; } = string.Empty;
        public string f1117 { get; set; } = string.Empty;
        public string f1118 { get; set; } = string.Empty;
        public string f1119 { get; set; } = string.Empty;
        public string f1120 { get; set; } = string.Empty;
        public string f1121 { get; set; } = string.Empty;
        public string f1122 { get; set; } = string.Empty;
        public string f1123 { get; set; } = string.Empty;
        public string f1124 { get; set; } = string.Empty;
        public string f1125 { get; set; } = string.Empty;
        public string f1126 { get; set; } = string.Empty;
        public string f1127 { get; set; } = string.Empty;
        public string f1128 { get; set; } = string.Empty;
        public string f1129 { get; set; } = string.Empty;
        public string f1130 { get; set; } = string.Empty;
        public string f1131 { get; set; } = string.Empty;
        public string f1132 { get; set; } = string.Empty;
        public string f1133 { get; set; } = string.Empty;
        public string f1134 { get; set; } = string.Empty;
        public string f1135 { get; set; } = string.Empty;
        public string f1136 { get; set; } = string.Empty;
        public string f1137 { get; set; } = string.Empty;
        public string f1138 { get; set; } = string.Empty;
        public string f1139 { get; set; } = string.Empty;
        public string f1140 { get; set; } = string.Empty;
        public string f1141 { get; set; } = string.Empty;
        public string f1142 { get; set; } = string.Empty;
        public string f1143 { get; set; } = string.Empty;
        public string f1144 { get; set; } = string.Empty;
        public string f1145 { get; set; } = string.Empty;
        public string f1146 { get; set; } = string.Empty;
        public string f1147 { get; set; } = string.Empty;
        public string f1148 { get; set; } = string.Empty;
        public string f1149 { get; set; } = string.Empty;
        public string f1150 { get; set; } = string.Empty;
        public string f1151 { get; set; } = string.Empty;
        public string f1152 { get; set; } = string.Empty;
        public string f1153 { get; set; } = string.Empty;
        public string f1154 { get; set; } = string.Empty;
        public string f1155 { get; set; } = string.Empty;
        public string f1156 { get; set; } = string.Empty;
        public string f1157 { get; set; } = string.Empty;
        public string f1158 { get; set; } = string.Empty;
        public string f1159 { get; set; } = string.Empty;
        public string f1160 { get; set; } = string.Empty;
        public string f1161 { get; set; } = string.Empty;
        public string f1162 { get; set; } = string.Empty;
        public string f1163 { get; set; } = string.Empty;
        public string f1164 { get; set; } = string.Empty;
        public string f1165 { get; set; } = string.Empty;
        public string f1166 { get; set; } = string.Empty;
        public string f1167 { get; set; } = string.Empty;
        public string f1168 { get; set; } = string.Empty;
        public string f1169 { get; set; } = string.Empty;
        public string f1170 { get; set; } = string.Empty;
        public string f1171 { get; set; } = string.Empty;
        public string f1172 { get; set; } = string.Empty;
        public string f1173 { get; set; } = string.Empty;
        public string f1174 { get; set; } = string.Empty;
        public string f1175 { get; set; } = string.Empty;
        public string f1176 { get; set; } = string.Empty;
        public string f1177 { get; set; } = string.Empty;
        public string f1178 { get; set; } = string.Empty;
        public string f1179 { get; set; } = string.Empty;
        public string f1180 { get; set; } = string.Empty;
        public string f1181 { get; set; } = string.Empty;
        public string f1182 { get; set; } = string.Empty;
        public string f1183 { get; set; } = string.Empty;
        public string f1184 { get; set; } = string.Empty;
        public string f1185 { get; set; } = string.Empty;
        public string f1186 { get; set; } = string.Empty;
        public string f1187 { get; set; } = string.Empty;
        public string f1188 { get; set; } = string.Empty;
        public string f1189 { get; set; } = string.Empty;
        public string f1190 { get; set; } = string.Empty;
        public string f1191 { get; set; } = string.Empty;
        public string f1192 { get; set; } = string.Empty;
        public string f1193 { get; set; } = string.Empty;
        public string f1194 { get; set; } = string.Empty;
        public string f1195 { get; set; } = string.Empty;
        public string f1196 { get; set; } = string.Empty;
        public string f1197 { get; set; } = string.Empty;
        public string f1198 { get; set; } = string.Empty;
        public string f1199 { get; set; } = string.Empty;
        public string f1200 { get; set; } = string.Empty;
    }
}
