#!/usr/bin/env bash
# 在 Xvfb 下于一个游戏文件夹里启动更新程序：把更新程序（Patch 的输出，含指向 127.0.0.1 的
# PatchConfig.xml）和游戏替代品 stubs/ValreRenGame 放进这个文件夹，再在那里运行 Patch.exe。
# 用法（先 dotnet build ValreRen.sln）：Patch/run-updater.sh <folder>
set -e
top=$(cd "$(dirname "$0")/.." && pwd)
folder=${1:?usage: Patch/run-updater.sh <folder>}
mkdir -p "$folder"
cp -r "$top"/Patch/bin/Debug/net48/. "$folder"/
cp "$top"/stubs/ValreRenGame/bin/Debug/net48/ValreRenGame.exe "$folder"/
cd "$folder"
xvfb-run -a mono Patch.exe
